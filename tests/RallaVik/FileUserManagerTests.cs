/*
 * Saves a remembered user and a default user through one FileUserManager and reads them back
 * through a fresh one. It then saves an empty set, to show that clearing is stored too.
 */
using RallaVik;
using Xunit;

namespace Tests.RallaVik
{
    public class FileUserManagerTests
    {
        [Fact]
        public void RememberedUsersAndTheDefaultUserAreReadBackAfterSave()
        {
            // Reading Root first builds the temporary installation and sets its properties before
            // any manager exists.
            Assert.NotNull(TestInstall.Root);
            var users = new FileUserManager();
            users.UserToPassword["anna"] = "aGFzaA==";
            users.DefaultUsername = "anna";
            users.Save();

            var read = new FileUserManager();
            Assert.Equal("aGFzaA==", read.UserToPassword["anna"]);
            Assert.Equal("anna", read.DefaultUsername);

            read.UserToPassword.Clear();
            read.DefaultUsername = null;
            read.Save();
            Assert.Empty(new FileUserManager().UserToPassword);
        }
    }
}
