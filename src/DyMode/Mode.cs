/*
 * Holds one record as 37 string properties, each a plain get/set over its own private field with
 * nothing else shared between them. No property reads or changes another, so they can be set in
 * any order and any subset may be filled. Nothing is checked or converted on the way in or out, so
 * any format rules for these values are left to whatever code fills or reads a Mode.
 */
namespace DyMode
{
    /// <summary>
    /// Mutable, with no constructor, locking or equality override, so two instances holding the
    /// same strings still compare as different objects.
    /// </summary>
    public class Mode
    {
        /// <summary>
        /// Every backing field starts as null and stays null until its setter runs, so readers
        /// should expect null as well as empty strings.
        /// </summary>
        private string iD;

        /// <summary>
        /// ID is a separate value from IDTYPE, IDCODE, IDISTRICTID and IDPHOTO; setting one leaves
        /// the others untouched.
        /// </summary>
        public string ID
        {
            get { return iD; }
            set { iD = value; }
        }
        private string iORDERNO;

        public string IORDERNO
        {
            get { return iORDERNO; }
            set { iORDERNO = value; }
        }
        private string iGUESTTYPE;

        public string IGUESTTYPE
        {
            get { return iGUESTTYPE; }
            set { iGUESTTYPE = value; }
        }
        private string iNAME;

        public string INAME
        {
            get { return iNAME; }
            set { iNAME = value; }
        }
        private string fIRSTNAME;

        public string FIRSTNAME
        {
            get { return fIRSTNAME; }
            set { fIRSTNAME = value; }
        }
        private string lASTNAME;

        public string LASTNAME
        {
            get { return lASTNAME; }
            set { lASTNAME = value; }
        }
        private string iSEX;

        public string ISEX
        {
            get { return iSEX; }
            set { iSEX = value; }
        }
        private string iBIRTHDAY;

        /// <summary>
        /// Kept as a string, so no date format is enforced and the value comes back exactly as it
        /// was stored.
        /// </summary>
        public string IBIRTHDAY
        {
            get { return iBIRTHDAY; }
            set { iBIRTHDAY = value; }
        }
        private string iDTYPE;

        public string IDTYPE
        {
            get { return iDTYPE; }
            set { iDTYPE = value; }
        }
        private string iDCODE;

        public string IDCODE
        {
            get { return iDCODE; }
            set { iDCODE = value; }
        }
        private string iDISTRICTID;

        public string IDISTRICTID
        {
            get { return iDISTRICTID; }
            set { iDISTRICTID = value; }
        }
        private string iADDRESS;

        public string IADDRESS
        {
            get { return iADDRESS; }
            set { iADDRESS = value; }
        }
        private string iROOMID;

        public string IROOMID
        {
            get { return iROOMID; }
            set { iROOMID = value; }
        }
        private string iLTIME;

        /// <summary>
        /// ILTIME and IETIME are stored as raw strings; comparing them as text only orders them
        /// correctly if every value uses the same fixed-width layout.
        /// </summary>
        public string ILTIME
        {
            get { return iLTIME; }
            set { iLTIME = value; }
        }
        private string iLWAITER;

        public string ILWAITER
        {
            get { return iLWAITER; }
            set { iLWAITER = value; }
        }
        private string iETIME;

        public string IETIME
        {
            get { return iETIME; }
            set { iETIME = value; }
        }
        private string iEWAITER;

        public string IEWAITER
        {
            get { return iEWAITER; }
            set { iEWAITER = value; }
        }
        private string iPHOTO;

        /// <summary>
        /// IPHOTO and IDPHOTO are backed by different fields, so filling one does not fill the
        /// other.
        /// </summary>
        public string IPHOTO
        {
            get { return iPHOTO; }
            set { iPHOTO = value; }
        }
        private string iCOUNTRY;

        public string ICOUNTRY
        {
            get { return iCOUNTRY; }
            set { iCOUNTRY = value; }
        }
        private string iNATION;

        public string INATION
        {
            get { return iNATION; }
            set { iNATION = value; }
        }
        private string iSUMMARY;

        public string ISUMMARY
        {
            get { return iSUMMARY; }
            set { iSUMMARY = value; }
        }
        private string iSTATUS;

        public string ISTATUS
        {
            get { return iSTATUS; }
            set { iSTATUS = value; }
        }
        private string iDPHOTO;

        /// <summary>
        /// Stored and returned unchanged, whatever its length or encoding.
        /// </summary>
        public string IDPHOTO
        {
            get { return iDPHOTO; }
            set { iDPHOTO = value; }
        }
        private string iCOMPANY;

        public string ICOMPANY
        {
            get { return iCOMPANY; }
            set { iCOMPANY = value; }
        }
        private string iRESULT;

        /// <summary>
        /// IRESULT, ITHRESHOLD and IDEGREE are strings, so numeric comparisons need parsing first;
        /// compared as text, "9" sorts after "10" because '9' is greater than '1'.
        /// </summary>
        public string IRESULT
        {
            get { return iRESULT; }
            set { iRESULT = value; }
        }
        private string iTHRESHOLD;

        public string ITHRESHOLD
        {
            get { return iTHRESHOLD; }
            set { iTHRESHOLD = value; }
        }
        private string iDEGREE;

        public string IDEGREE
        {
            get { return iDEGREE; }
            set { iDEGREE = value; }
        }
        private string sTAYPHONE;

        public string STAYPHONE
        {
            get { return sTAYPHONE; }
            set { sTAYPHONE = value; }
        }
        private string vISATYPE;

        public string VISATYPE
        {
            get { return vISATYPE; }
            set { vISATYPE = value; }
        }
        private string vISACODE;

        public string VISACODE
        {
            get { return vISACODE; }
            set { vISACODE = value; }
        }
        private string vISADATE;

        /// <summary>
        /// Like the other date-named properties, VISADATE accepts any text, including null.
        /// </summary>
        public string VISADATE
        {
            get { return vISADATE; }
            set { vISADATE = value; }
        }
        private string vISAORGAN;

        public string VISAORGAN
        {
            get { return vISAORGAN; }
            set { vISAORGAN = value; }
        }
        private string iNDATE;

        /// <summary>
        /// INDATE and INPORT are independent; one may be set while the other stays null.
        /// </summary>
        public string INDATE
        {
            get { return iNDATE; }
            set { iNDATE = value; }
        }
        private string iNPORT;

        public string INPORT
        {
            get { return iNPORT; }
            set { iNPORT = value; }
        }
        private string dREAD;

        /// <summary>
        /// DREAD, DREADTIME and DREADREM are three unrelated fields to this class; nothing here
        /// keeps them consistent with one another.
        /// </summary>
        public string DREAD
        {
            get { return dREAD; }
            set { dREAD = value; }
        }
        private string dREADTIME;

        public string DREADTIME
        {
            // Raw text with no time format enforced, like ILTIME and IETIME.
            get { return dREADTIME; }
            set { dREADTIME = value; }
        }
        private string dREADREM;

        /// <summary>
        /// The last property follows the same pattern as all the others: the setter stores the
        /// given reference with no trimming or checks.
        /// </summary>
        public string DREADREM
        {
            get { return dREADREM; }
            set { dREADREM = value; }
        }
    }
}
