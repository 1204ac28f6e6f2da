namespace Dalbetec.XSign4Net.PDF
{
    /// <summary>
    /// A signature form field of a PDF document: page, annotation index, names and position.
    /// </summary>
    public class PDFSignatureFormField
    {
        internal PDFSignatureFormField(uint page, uint annotationIndex, string fieldName, string alternateName, PDFSignatureFormFieldCoordinates position)
        {
            Page = page;
            AnnotationIndex = annotationIndex;
            FieldName = fieldName;
            AlternateName = alternateName;
            Position = position;
        }

        public uint Page { get; private set; }
        public uint AnnotationIndex { get; private set; }
        public string FieldName { get; private set; }
        public string AlternateName { get; private set; }
        public PDFSignatureFormFieldCoordinates Position { get; private set; }
    }

    /// <summary>
    /// The rectangle of a signature form field in PDF user space units.
    /// </summary>
    public class PDFSignatureFormFieldCoordinates
    {
        internal PDFSignatureFormFieldCoordinates(double lowerLeftX, double lowerLeftY, double upperRightX, double upperRightY)
        {
            LowerLeftX = lowerLeftX;
            LowerLeftY = lowerLeftY;
            UpperRightX = upperRightX;
            UpperRightY = upperRightY;
        }

        public double LowerLeftX { get; private set; }
        public double LowerLeftY { get; private set; }
        public double UpperRightX { get; private set; }
        public double UpperRightY { get; private set; }
    }
}
