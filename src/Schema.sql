-- Oracle DDL of the table that getHolding clears and that the program never creates.
CREATE TABLE SYSADM.HOLDING_APIRECORD_REPORT
( ENTRYDATE  DATE );
