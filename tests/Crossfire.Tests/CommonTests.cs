/*
 * Tests, against a temporary file and the test assembly's own exports, that a settings page change
 * is written to disk at once and read back by a new SettingsManager, and that the plugin loader
 * returns the working ITestPlugin export while recording the one whose constructor throws as an
 * error instead of failing.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Common.Plugins;
using Common.Settings;
using Xunit;

namespace Crossfire.Tests
{
    public class TestSettingsPage : SettingsPage
    {
        public override string SettingsDefaultGroupName => "Test";
        public override string SettingsDefaultDisplayName => "Test";

        string _Name = "default";
        [DefaultValue("default")]
        public string Name { get => _Name; set => UpdateSetting(ref _Name, value); }
    }

    public interface ITestPlugin { }

    [Export(typeof(ITestPlugin))]
    public class TestPlugin : ITestPlugin { }

    [Export(typeof(ITestPlugin))]
    public class FailingTestPlugin : ITestPlugin
    {
        /// <summary>
        /// Throwing from the constructor gives the loader one export that fails to build.
        /// </summary>
        public FailingTestPlugin() { throw new System.InvalidOperationException("broken plugin"); }
    }

    public class CommonTests
    {
        [Fact]
        public void SettingsPageChangeIsSavedAndReadBack()
        {
            var file = Path.GetTempFileName();
            // GetTempFileName creates the file, so deleting it makes the manager start without a
            // settings file.
            File.Delete(file);

            var manager = new SettingsManager(file, "test");
            var page = manager.RequestSettingsPage<TestSettingsPage>("page1");
            Assert.Equal("default", page.Name);

            page.Name = "changed";
            // The file exists right after the setter runs, so the change is saved with no separate
            // save call.
            Assert.True(File.Exists(file));
            manager.RequestSettingsPage<TestSettingsPage>("page2").Name = "kept";

            var reloaded = new SettingsManager(file, "test").RequestSettingsPage<TestSettingsPage>("page1");
            Assert.Equal("changed", reloaded.Name);

            // A save keeps the pages of the file that were not requested.
            reloaded.Name = "again";
            Assert.Equal("kept", new SettingsManager(file, "test").RequestSettingsPage<TestSettingsPage>("page2").Name);
            File.Delete(file);
        }

        [Fact]
        public void PluginLoaderLoadsExportsAndRecordsAFailingOne()
        {
            var loader = new PluginLoader(new AssemblyCatalog(typeof(TestPlugin).Assembly));

            var plugins = loader.LoadPlugins<ITestPlugin>(out var errors);

            Assert.IsType<TestPlugin>(Assert.Single(plugins));
            Assert.Contains("broken plugin", Assert.Single(errors).ToString());
        }
    }
}
