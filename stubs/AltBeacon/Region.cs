// Stands in for the AltBeacon library's org.altbeacon.beacon.Region and Beacon as its C# binding
// shows them. A region is named by its unique id (two regions with the same id are the same
// region) and matches a beacon when each of its three identifiers is null (any) or equal.
namespace AltBeaconOrg.BoundBeacon
{
    public partial class Region : Java.Lang.Object
    {
        private readonly Identifier _id1;
        private readonly Identifier _id2;
        private readonly Identifier _id3;

        public Region(string uniqueId, Identifier id1, Identifier id2, Identifier id3)
        {
            UniqueId = uniqueId;
            _id1 = id1;
            _id2 = id2;
            _id3 = id3;
        }

        public string UniqueId { get; }

        public bool MatchesBeacon(Beacon beacon)
        {
            return Matches(_id1, beacon.Id1) && Matches(_id2, beacon.Id2) && Matches(_id3, beacon.Id3);
        }

        private static bool Matches(Identifier wanted, Identifier seen)
        {
            return wanted == null || wanted.Equals(seen);
        }

        public override bool Equals(object obj)
        {
            var other = obj as Region;
            return other != null && other.UniqueId == UniqueId;
        }

        public override int GetHashCode()
        {
            return UniqueId == null ? 0 : UniqueId.GetHashCode();
        }
    }

    /// <summary>A beacon the phone sees: uuid, major, minor.</summary>
    public partial class Beacon : Java.Lang.Object
    {
        internal Beacon(Identifier id1, Identifier id2, Identifier id3)
        {
            Id1 = id1;
            Id2 = id2;
            Id3 = id3;
        }

        internal Identifier Id1 { get; }
        internal Identifier Id2 { get; }
        internal Identifier Id3 { get; }

        public override bool Equals(object obj)
        {
            var other = obj as Beacon;
            return other != null && Id1.Equals(other.Id1) && Id2.Equals(other.Id2) && Id3.Equals(other.Id3);
        }

        public override int GetHashCode()
        {
            return Id1.GetHashCode() ^ Id2.GetHashCode() ^ Id3.GetHashCode();
        }
    }
}
