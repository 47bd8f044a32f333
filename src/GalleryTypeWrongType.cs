namespace Common.Exceptions
{
    /// <summary>
    /// The gallery type that a gallery data file was opened as and does not hold.
    /// </summary>
    public enum GalleryTypeWrongType
    {
        System,
        User
    }
}
