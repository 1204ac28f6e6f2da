namespace Dalbetec.XSign4Net
{
    /// <summary>
    /// Version of the acknowledgement (XSO_ACK_VERSION) that CreateAcknowledgement builds: version 1
    /// is an e-dossier (ES3Dossier), version 2 a signed XML (ForeignDossier).
    /// </summary>
    public enum AcknowledgementVersion : uint
    {
        XS_ACKNOWLEDGEMENT_VERSION_1 = 1,
        XS_ACKNOWLEDGEMENT_VERSION_2 = 2
    }
}
