/*
 * Checks that choosing the File provider stores the calendar file's two paths and turns sync off
 * for Google. It writes a settings file where Google syncs and File does not, calls the
 * four-argument UpdateProviderSetting, and reads the providers back.
 */
using System.Collections.Generic;
using BelreRio.DAL.Common;
using LorvoVan.BLL;
using Xunit;

namespace EvlaRix.Tests
{
    /// <summary>
    /// The settings screen's "File" sync choice: the calendar file's paths stored beside the
    /// provider in ProviderSettings.xml.
    /// </summary>
    [Collection("DataLayer")]
    public class ProviderSettingsTests
    {
        private const string Providers = "<DataRoot>"
            + "<Provider Id=\"1\" Name=\"Google\" SMTPProvider=\"smtp.gmail.com\" UseForIntCal=\"True\" UserForEmailSetting=\"True\" RequireAuthenication=\"True\" IsDefault=\"True\" IsEnabled=\"True\" IsSynchUse=\"True\"/>"
            + "<Provider Id=\"3\" Name=\"File\" SMTPProvider=\"\" UseForIntCal=\"True\" UserForEmailSetting=\"False\" RequireAuthenication=\"False\" IsDefault=\"False\" IsEnabled=\"True\" IsSynchUse=\"False\"/></DataRoot>";

        [Fact]
        public void FileChoiceStoresBothPathsAndReadsThemBack()
        {
            DataFolderFixture.Write(CommonDataFunctions.ProviderSettingsFile, Providers);
            ProviderSettingsClass providers = new ProviderSettingsClass();

            // The physical path is the third argument and the library-relative path the fourth.
            // The read puts the fourth in ProviderFilePath and the third in
            // ProviderPhysicalFilePath.
            Assert.True(providers.UpdateProviderSetting(3, true, @"C:\Users\me\Documents\cal.ics", @"Libraries\Documents\cal.ics"));

            List<ProviderSettingsObject> settings = providers.GetProviderSettings();
            ProviderSettingsObject file = settings.Find(p => p.ProviderName == "File");
            Assert.True(file.IsSynchUse);
            Assert.Equal(@"Libraries\Documents\cal.ics", file.ProviderFilePath);
            Assert.Equal(@"C:\Users\me\Documents\cal.ics", file.ProviderPhysicalFilePath);
            // Sync is expected to move to File alone, so Google's IsSynchUse becomes false.
            Assert.False(settings.Find(p => p.ProviderName == "Google").IsSynchUse);
        }
    }
}
