// Náhrada knihovny GMap.NET, která zde není k dispozici (a bez sítě by stejně nestáhla dlaždice mapy).
// Obsahuje jen členy, které používají Mapy (MainForm, Animation, Settings, MyCustomMarker): souřadnice,
// výčty nastavení a poskytovatele mapy, kteří zde nic nestahují.
using System;
using System.Collections.ObjectModel;

namespace GMap.NET
{
    /// <summary>
    /// Zeměpisné souřadnice bodu ve stupních; výchozí hodnota je 0,0.
    /// </summary>
    public struct PointLatLng
    {
        public PointLatLng(double lat, double lng)
        {
            this.Lat = lat;
            this.Lng = lng;
        }

        public double Lat { get; set; }

        public double Lng { get; set; }
    }

    /// <summary>
    /// Způsob přiblížení kolečkem myši.
    /// </summary>
    public enum MouseWheelZoomType
    {
        /// <summary>Bod pod myší se stane středem mapy.</summary>
        MousePositionAndCenter,
        /// <summary>Bod pod myší zůstane pod myší.</summary>
        MousePositionWithoutCenter
    }

    /// <summary>
    /// Odkud se berou dlaždice mapy; náhrada žádné nebere.
    /// </summary>
    public enum AccessMode
    {
        ServerOnly
    }

    /// <summary>
    /// Správce dlaždic mapy.
    /// </summary>
    public class GMaps
    {
        public static readonly GMaps Instance = new GMaps();

        public AccessMode Mode { get; set; }

        /// <summary>
        /// Náhrada dlaždice nestahuje, takže není co rušit.
        /// </summary>
        public void CancelTileCaching()
        {
        }
    }

    /// <summary>
    /// Seznam, který po každé změně zavolá changed.
    /// </summary>
    public class ObservableList<T> : Collection<T>
    {
        private readonly Action<T> added;
        private readonly Action changed;

        internal ObservableList(Action<T> added, Action changed)
        {
            this.added = added;
            this.changed = changed;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (this.added != null) this.added(item);
            this.changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            this.changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            this.changed();
        }
    }
}

namespace GMap.NET.MapProviders
{
    /// <summary>
    /// Poskytovatel mapy; náhrada kreslí vždy prázdné pozadí.
    /// </summary>
    public abstract class GMapProvider
    {
    }

    public class GoogleMapProvider : GMapProvider
    {
        public static readonly GoogleMapProvider Instance = new GoogleMapProvider();
    }
}
