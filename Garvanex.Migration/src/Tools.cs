/*
 * Loads an XML configuration file, feeds it to a migration context through an XML data provider,
 * and opens a maximized migration dialog with every item preselected. A read error shows an error
 * box with the exception and stops. A file without resources shows a warning and stops. Provider
 * warnings are only displayed, and the import then continues.
 */
using Garvanex.Infrastructure.Bindings;
using Garvanex.Migration.SourceDataProviders.Xml;
using Garvanex.Migration.Views;
using CentralServer;
using Garvanex.Views;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Garvanex.Migration
{
    public static class Tools
    {
        public static void ImportConfigurationFromXml(String path, MigrationContext context)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Configuration));

            Configuration configuration;
            try
            {
                using (var reader = System.Xml.XmlReader.Create(path))
                {
                    configuration = serializer.Deserialize(reader) as Configuration;
                }
            }
            catch (Exception ex)
            {
                DialogUtils.ShowMessageBox2(Migration.Properties.Resources.Tools_ImportConfgigurationFromXml_Error_Caption,
                    Migration.Properties.Resources.Tools_ImportConfgigurationFromXml_Error_Text, ex.ToString(),
                    MessageBoxButtons.OK, MessageBoxIcon.Error, GarvanexMessageBoxViewModel.MessageBoxMode.Custom, null,
                    true);
                return;
            }

            // The checks run before Fill, so no server data is loaded when the file has no
            // resources.
            XmlSourceDataProvider provider = new XmlSourceDataProvider(context, configuration);
            if (!provider.HasResources())
            {
                DialogUtils.ShowWarning(Migration.Properties.Resources.Tools_ImportConfgigurationFromXml_NoData);
                return;
            }

            if (provider.HasWarnings())
            {
                // Warnings are joined one per line into the message details.
                String message = String.Join(Environment.NewLine, provider.GetWarnings().Select(x => x.Text));
                DialogUtils.ShowMessageBox2("Warning", "The xml file contains one or more warnings", message, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    default(GarvanexMessageBoxViewModel.MessageBoxMode), null, false);
            }

            // Order matters here. Fill loads server data and sources, Inititalize sets up
            // migrations and their dependencies and refreshes, and SelectAll marks every item and
            // refreshes again.
            context.Fill(provider);
            context.Inititalize();
            context.SelectAll();


            // The dialog view model wraps a migration view model built over this same context.
            MigrationDialogViewModel migrationViewModel = new MigrationDialogViewModel(new MigrationViewModel(context));

            var view = new MigrationView {ViewModel = migrationViewModel};
            var options = new DialogOptions(false, FormStartPosition.CenterParent, FormWindowState.Maximized, null);
            DialogUtils.ShowDialogView(view, options);
        }
    }
}
