/*
 * Tests ProductSetup against the stubbed installer library. Each test writes the embedded package
 * to the temp path, sets edition flags, starts a run and checks the msiexec command the stub
 * appends to the log. Create deletes the previous log first, so Log returns only commands written
 * after the last Create; tests that call Create twice read only the second run.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Stimulsoft.Reports.Setup.Tests
{
    // One class: every test writes the same package path and reads the same log.
    public class ProductSetupTests
    {
        // As App's startup does: the last log removed, the embedded package written out.
        static ProductSetup Create()
        {
            File.Delete(MsiPath.GetLogPath());
            File.WriteAllBytes(MsiPath.GetMsiFilePath(), Properties.Resources.Stimulsoft_Reports);
            return new ProductSetup(MsiPath.GetMsiFilePath());
        }

        static string Log()
        {
            // TrimEnd drops the stub's trailing newline, so EndsWith compares against the end of
            // the command itself.
            return File.ReadAllText(MsiPath.GetLogPath()).TrimEnd('\n');
        }

        [Fact]
        public void VersionComesFromTheEmbeddedPackage()
        {
            Assert.Equal("2019.1.2", Create().StimulsoftProductVersion);
        }

        [Fact]
        public void UltimateSetsEveryEditionAndClearsWithAnyOfThem()
        {
            var setup = Create();
            setup.InstallReportsUltimate = true;
            Assert.True(setup.InstallReportsNet && setup.InstallReportsWeb && setup.InstallReportsWpf && setup.InstallReportsJS
                && setup.InstallReportsPHP && setup.InstallReportsJava && setup.InstallReportsFlex && setup.InstallReportsAny);

            // Clearing one edition drops Ultimate, while InstallReportsAny stays true because the
            // others remain set.
            setup.InstallReportsJava = false;
            Assert.False(setup.InstallReportsUltimate);
            Assert.True(setup.InstallReportsAny);

            var changed = new List<string>();
            setup = Create();
            // Subscribed on a fresh setup, so the list records only what setting the single Flex
            // edition raises.
            setup.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            setup.InstallReportsFlex = true;
            Assert.Contains("InstallReportsAny", changed);
        }

        [Fact]
        public void InstallAddsTheChosenFeaturesAndRemovesNone()
        {
            var setup = Create();
            setup.InstallReportsJS = true;
            setup.StartInstall();

            // JS alone gives Core, the JS library, the JS designer and DesignerNET, which also
            // appears with no edition chosen.
            Assert.EndsWith("\" CUSTOM_UI=true ADDLOCAL=Core,LibJS,DesignerJS,DesignerNET", Log());
            Assert.DoesNotContain("REMOVE=", Log());
            Assert.True(setup.CanRepair);
        }

        [Fact]
        public void RepairRemovesEveryFeatureNotChosen()
        {
            var setup = Create();
            setup.InstallReportsJS = true;
            setup.StartRepair();
            Assert.EndsWith(" ADDLOCAL=Core,LibJS,DesignerJS,DesignerNET REMOVE=LibWeb,LibNet,LibWpf,LibPHP,LibJava,LibFlex,DesignerWPF,DesignerFlex", Log());

            setup = Create();
            setup.InstallReportsUltimate = true;
            setup.StartRepair();
            // With every edition chosen nothing is left to remove, yet REMOVE= is still written
            // with an empty list.
            Assert.EndsWith(" REMOVE=", Log());
        }

        [Fact]
        public void SharedDesignersComeOnceAndDesignerNetAlways()
        {
            var setup = Create();
            Assert.Equal("Core,DesignerNET", string.Join(",", setup.GetFeatures()));

            setup.InstallReportsPHP = true;
            // PHP pulls in both the JS and Flex designers, listed after the library features and
            // before DesignerNET, which ends the list.
            Assert.Equal("Core,LibPHP,DesignerJS,DesignerFlex,DesignerNET", string.Join(",", setup.GetFeatures()));
        }

        [Fact]
        public void ViewFlagsStayOpposite()
        {
            var setup = Create();
            Assert.True(setup.ShowInstaller);
            setup.ShowLicense = true;
            Assert.False(setup.ShowInstaller);
            setup.ShowInstaller = true;
            Assert.False(setup.ShowLicense);

            Assert.True(setup.IsNotFinished);
            setup.IsFinished = true;
            Assert.False(setup.IsNotFinished);
            setup.IsNotFinished = true;
            Assert.False(setup.IsFinished);
        }
    }
}
