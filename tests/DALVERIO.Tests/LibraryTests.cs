/*
 * Checks native library calls directly against the seeded data: documents listed through the
 * open-documents dialog, rendition options looked up by name, and ODS class loading before and
 * after its tables exist. Each test gets the base class's fresh data copy and an admin login made
 * in the constructor.
 */
using System;
using System.Text;
using PwApiWrapper;
using Xunit;

namespace DALVERIO.Tests
{
    public class LibraryTests : PWTestBase
    {
        /// <summary>
        /// The base constructor has already reset the data folder, so each test logs in against
        /// unchanged seed data.
        /// </summary>
        public LibraryTests()
        {
            dmscli.aaApi_Initialize(0);
            dmscli.aaApi_AdminLogin(dmawin.DataSourceType.aaDTyp_DataSource, "demo", "admin", "pwadmin");
        }

        [Fact]
        public void OpenDocumentsDlgHandsBackTheProjectsDocuments()
        {
            int count = 0;
            dmawin.AaDocItem[] items = null;
            // count and items are written back; project 1 yields documents 11, 12 and 13.
            dmawin.aaApi_OpenDocumentsDlg(0, "Open", 1, 0, 0, ref count, ref items);

            Assert.Equal(3, count);
            Assert.Equal(new[] { 11, 12, 13 }, Array.ConvertAll(items, i => i.lDocumentId));
            Assert.All(items, i => Assert.Equal(1, i.lProjectId));

            // For a project with no documents, items must be left untouched. Assert.Same checks
            // that the very array passed in comes back, not merely an equal empty one.
            dmawin.AaDocItem[] untouched = new dmawin.AaDocItem[0];
            items = untouched;
            dmawin.aaApi_OpenDocumentsDlg(0, "Open", 3, 0, 0, ref count, ref items);
            Assert.Equal(0, count);
            Assert.Same(untouched, items);
        }

        [Fact]
        public void RenditionOptionsAreFoundByNameWithTheirNamesAndIDs()
        {
            StringBuilder name = new StringBuilder(256);

            // The lookup ignores case: the lowercase query finds the option, and its stored name
            // reads back capitalized.
            IntPtr presentation = aaRendsvc.FindPresentationOptionByName("default presentation");
            aaRendsvc.GetPresentationOptionName(presentation, name, 256);
            Assert.Equal("Default Presentation", name.ToString());
            Assert.Equal(new Guid("e279e686-32f8-4575-8c4c-f613cab0803a"), aaRendsvc.GetPresentationOptionID(presentation));
            // Each Find* handle is released with its matching Release* call.
            aaRendsvc.ReleasePresentationOption(presentation);

            IntPtr rendition = aaRendsvc.FindRenditionOptionByName("PDF Standard");
            Assert.Equal(new Guid("78b9a502-b940-4674-aa51-e18149117acd"), aaRendsvc.GetRenditionOptionID(rendition));
            aaRendsvc.ReleaseRenditionOption(rendition);
            IntPtr filename = aaRendsvc.FindFilenameOptionByName("Same As Input");
            Assert.Equal(new Guid("18d6eb4c-5025-42ea-88d9-777da4cd3e6a"), aaRendsvc.GetFilenameOptionID(filename));
            aaRendsvc.ReleaseFilenameOption(filename);
            IntPtr destination = aaRendsvc.FindDestinationOptionByName("Input Folder");
            aaRendsvc.GetDestinationOptionName(destination, name, 256);
            Assert.Equal("Input Folder", name.ToString());
            Assert.Equal(new Guid("4a929f03-b419-4858-b46c-97f2fe266362"), aaRendsvc.GetDestinationOptionID(destination));
            aaRendsvc.ReleaseDestinationOption(destination);

            // An unknown name gives a zero handle rather than an exception.
            Assert.Equal(IntPtr.Zero, aaRendsvc.FindDestinationOptionByName("No Such Option"));
        }

        [Fact]
        public void LoadAllClassesNeedsTheODSTables()
        {
            aaodsapi.aaOApi_Initialize();

            // Loading fails while the ODS tables are missing. Once the cmdlet creates them, the
            // same call succeeds; $null = drops the cmdlet's output.
            Assert.False(aaodsapi.aaOApi_LoadAllClasses());
            Assert.Equal("The datasource has no ODS tables", dmsgen.aaApi_GetLastErrorDetail());

            Run("$null = Initialize-PWOdsTables");
            Assert.True(aaodsapi.aaOApi_LoadAllClasses());
        }
    }
}
