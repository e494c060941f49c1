namespace KnihaJizd.Properties
{
    using System.Configuration;

    internal sealed partial class Settings
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Settings()
        {
            KeepValues(this);
        }

        /// <summary>
        /// Mono by při uložení zapsalo nastavení, které se jen četlo a má výchozí hodnotu, jako prázdné (po dalším
        /// spuštění např. prázdná složka pro import nebo IP adresa); před uložením se proto každé nastavení přepíše
        /// svou hodnotou. Slouží i nastavení Map.
        /// </summary>
        internal static void KeepValues(ApplicationSettingsBase settings)
        {
            settings.SettingsSaving += (sender, e) =>
            {
                foreach (SettingsProperty property in settings.Properties)
                {
                    settings[property.Name] = settings[property.Name];
                }
            };
        }
    }
}
