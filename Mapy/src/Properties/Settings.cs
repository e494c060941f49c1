namespace Mapy.Properties
{
    internal sealed partial class Settings
    {
        /// <summary>
        /// Konstruktor. Hodnoty nastavení se před uložením přepíší, viz KnihaJizd.Properties.Settings.KeepValues.
        /// </summary>
        public Settings()
        {
            KnihaJizd.Properties.Settings.KeepValues(this);
        }
    }
}
