namespace Utility.Tests
{
    using Xunit;

    public class TokenTests
    {
        [Fact]
        public void KnownClientGetsAFreshTokenAndAnyOtherNameAnEmptyOne()
        {
            using (ClientFile form = FormDriver.Open())
            {
                FormDriver.Type(form, "cmbClient", "Alpha Capital");
                string first = form.getToken();
                Assert.NotEqual("", first);
                // Each call gets a new token, so two calls for the same client differ.
                Assert.NotEqual(first, form.getToken());

                FormDriver.Type(form, "cmbClient", "Zulu Capital");
                // A name not among the known clients gives an empty string, not an exception.
                Assert.Equal("", form.getToken());
            }
        }
    }
}
