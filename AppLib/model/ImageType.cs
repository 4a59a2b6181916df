namespace AppLib.model
{
    /// <summary>What a cached image shows: a building or room (door icons) or a card holder's ID photo.</summary>
    public enum ImageType
    {
        Building,
        Room,
        ID
    }
}
