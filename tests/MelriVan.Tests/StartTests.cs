/*
 * Starts the phone app on fresh or reused device folders and checks the login page and the
 * connection profiles stored there. It also checks the ClientConfigs rule for disabled profiles.
 * NewDevice gives each phone its own temporary folder. Reusing one folder for two Phone.Start
 * calls is how a test shows that profiles survive a restart.
 */
using System;
using System.IO;
using Devices;
using MelriVan.Models.Core;
using Xunit;

// Phones share the process's data-folder setting, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MelriVan.Tests
{
    /// <summary>The start through MainActivity, and the connection profiles (J0, J4, J5).</summary>
    public class StartTests
    {
        /// <summary>
        /// Only builds a unique path under the temp folder; nothing is created here.
        /// </summary>
        public static string NewDevice() => Path.Combine(Path.GetTempPath(), "melrivan-test-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public void App_starts_to_the_login_page_and_says_that_no_profiles_are_stored()
        {
            using var phone = Phone.Start(NewDevice());

            var screen = phone.Screen();
            Assert.Contains("[LoginByUserTabPage]", screen);
            Assert.Contains("Chyba při načítání profilů", screen);
        }

        [Fact]
        public void Profile_is_added_edited_and_deleted_through_its_detail_page_and_kept_over_a_restart()
        {
            var device = NewDevice();
            using (var phone = Phone.Start(device))
            {
                // The first dialog is the profile-loading error of an empty device. Another dialog
                // after the settings icon must also be closed before profiles can be added.
                phone.Answer("ok");
                phone.Tap("Settings_Black_32");
                phone.Answer("ok");
                AddProfile(phone, "Pokladna");
                AddProfile(phone, "Druhý");
                phone.Tap("Pokladna");
                phone.Type(0, "Pokladna 1");
                phone.Tap("Testovací prostředí");
                phone.Tap("Uložit");
                phone.Tap("Druhý");
                phone.Tap("Cancel_48");
                phone.Answer("yes");
                // After renaming, ticking "Testovací prostředí" and deleting the second profile
                // with "yes", only "Pokladna 1" remains in the list.
                var list = phone.WaitFor("Pokladna 1");
                Assert.DoesNotContain("Druhý", list);
            }

            using (var phone = Phone.Start(device))
            {
                Assert.Contains("{Pokladna 1}", phone.Screen());
                // Profiles are kept in files/Profiles.json inside the device folder, with the test
                // flag written as IsTest.
                var profiles = File.ReadAllText(Path.Combine(device, "files", "Profiles.json"));
                Assert.Contains("\"IsTest\":true", profiles);
                Assert.DoesNotContain("Druhý", profiles);
            }
        }

        [Fact]
        public void Selecting_a_disabled_profile_clears_the_selection_and_reports_no_profile()
        {
            var vypnuty = new ClientConfigs.ClientConfigItem() { Id = Guid.NewGuid(), Name = "Vypnutý", Enabled = false };
            var configs = new ClientConfigs();
            configs.Items.Add(vypnuty);
            // Starts out as the item itself, so a null afterwards proves that the event fired and
            // reported no profile.
            var reported = vypnuty;
            configs.SelectedConfigChanged += (sender, item) => reported = item;

            configs.SelectedConfig = vypnuty.Id;

            Assert.Equal(Guid.Empty, configs.SelectedConfig);
            Assert.Null(reported);
        }

        static void AddProfile(Phone phone, string name)
        {
            phone.Tap("Přidat profil");
            phone.Type(0, name);
            phone.Type(1, "127.0.0.1");
            phone.Type(2, "6100");
            phone.Tap("Uložit");
        }
    }
}
