/*
 * Shared enumerations for file kinds, the three stages of an e-sign run, and the outcome of a
 * QR-code operation.
 */
namespace Dalbetec.eSzigno.Client.Shared
{
    /// <summary>
    /// These values follow declaration order, so inserting a member shifts the number of every
    /// later one.
    /// </summary>
    public enum FileTypes
    {
        EFile,
        ECegeljaras,
        CeginformacioKeres,
        Cegtorvenyesseg,
        Ertekbecslo,
        Kozjegyzo,
        ASiCContainer,
        PDF,
        ForeignDossier,
        MassPDFSign,
        Onkormanyzat,
        All,
        Any
    }

    public enum ESignStates
    {
        INITIALIZED     = 0,
        STARTED         = 1,
        FINISHED        = 2
    }

    public enum ESignQRCodeOperation
    {
        OK              = 0,
        TIMEOUT         = 1,
        USER_CANCELED   = 2
    }
}
