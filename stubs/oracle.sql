-- Stand-in for what the program finds in Oracle's database: the SYSADM schema and its user,
-- the dba_tables view and trunc() for dates. stubs/start loads it into MariaDB on its first start.
SET sql_mode = '';
CREATE DATABASE SYSADM;
CREATE USER 'SYSADM'@'%' IDENTIFIED BY 'sysadm';
GRANT ALL ON SYSADM.* TO 'SYSADM'@'%';
CREATE VIEW SYSADM.dba_tables AS
  SELECT table_schema AS OWNER, table_name AS TABLE_NAME FROM information_schema.tables;
CREATE FUNCTION SYSADM.trunc(d DATETIME) RETURNS DATE DETERMINISTIC RETURN DATE(d);
