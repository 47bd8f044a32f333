/*
 * Exception recording which GalleryTypeWrongType case occurred and the name of the gallery data
 * file involved.
 */
using System; namespace Common.Exceptions { public class GalleryTypeWrongException : Exception {
public GalleryTypeWrongType WrongType { get; set; }
public string GalleryDataFileName { get; set; }
public GalleryTypeWrongException(GalleryTypeWrongType wrongType, string galleryDataFileName, string message) : base(message) {
WrongType = wrongType;
GalleryDataFileName = galleryDataFileName;
}
}
}
