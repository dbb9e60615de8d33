using System.IO;
using IxteTia;
using MineLia;
using RallaVik;
using Tests.RallaVik;
using Xunit;

namespace Tests.IxteTia
{
    /// <summary>
    /// What a CAD add-in asks of the desktop through the IDesktopUtils that MainWindow hands to its
    /// ExternalBridge (MainWindow.cs:281). The main window itself is WPF, which Mono can't load;
    /// the file locks and the file host's users don't use it.
    /// </summary>
    public class CadHostUtilsTests
    {
        private readonly IDesktopUtils utils = new IxteTiaUtils(null);

        [Fact]
        public void AModelFileIsLockedForTheDesktopAndAnotherOwnersLockMakesItReadOnly()
        {
            string mine = Path.GetTempFileName(), theirs = Path.GetTempFileName();
            File.WriteAllText(theirs + ".lock", "bob@cadstation:4711");
            try
            {
                Assert.True(utils.AcquireLock(mine));
                Assert.False(utils.IsReadOnly(mine));
                Assert.False(utils.AcquireLock(theirs));
                Assert.True(utils.IsReadOnly(theirs));

                utils.CleanUpFileLock();
                Assert.False(File.Exists(mine + ".lock"));
                Assert.Equal("bob@cadstation:4711", File.ReadAllText(theirs + ".lock"));
            }
            finally
            {
                foreach (string file in new[] { mine, mine + ".lock", theirs, theirs + ".lock" })
                    File.Delete(file);
            }
        }

        [Fact]
        public void TheCadHostsUserJoinsTheFileHostWithANewHashedPasswordEachTime()
        {
            Assert.NotNull(TestInstall.Root);
            utils.AddUser("cadhost");
            string first = new FileUserManager().UserToPassword["cadhost"];
            utils.AddUser("cadhost");
            var users = new FileUserManager();

            Assert.Equal(44, first.Length);
            Assert.NotEqual(first, users.UserToPassword["cadhost"]);
            users.UserToPassword.Remove("cadhost");
            users.Save();
        }
    }
}
