/*
 * Keeps two user-scoped settings in one shared instance: whether to save, and the save folder.
 * After each load on Mono, it copies the userSettings values from the program's config file back
 * over whatever was loaded.
 */
using System;
using System.Configuration;

namespace Snapper.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// SettingsBase.Synchronized wraps the new instance, and the cast gives it back as Settings
        /// so the typed properties stay reachable.
        /// </summary>
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool settingSave
        {
            get { return (bool)this["settingSave"]; }
            set { this["settingSave"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string settingSaveLocation
        {
            get { return (string)this["settingSaveLocation"]; }
            set { this["settingSaveLocation"] = value; }
        }

        // Mono 6.8 lets the per-user level reset the userSettings of the .exe.config to their defaults: take them from the .exe.config again.
        protected override void OnSettingsLoaded(object sender, SettingsLoadedEventArgs e)
        {
            base.OnSettingsLoaded(sender, e);
            // The section is looked up only when the Mono runtime type exists, under
            // "userSettings/" plus this class's full name, so on .NET the loaded values stand.
            ClientSettingsSection section = Type.GetType("Mono.Runtime") == null ? null : ConfigurationManager.GetSection("userSettings/" + GetType().FullName) as ClientSettingsSection;
            if (section != null)
            {
                foreach (SettingElement element in section.Settings)
                {
                    // Sets the serialized text of each setting named in the section to the inner
                    // text of that value's XML.
                    PropertyValues[element.Name].SerializedValue = element.Value.ValueXml.InnerText;
                }
            }
        }
    }
}
