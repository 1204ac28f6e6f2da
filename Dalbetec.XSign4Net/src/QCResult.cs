/*
 * Holds the outcome of a qualified-certificate check and turns its enums into localized text. A
 * result is built either from managed values or from a native XS_QC_RESULT. The native path walks
 * native arrays by pointer arithmetic to fill the per-language PDS lists and, when a PSD2 block is
 * present, its NCA fields and roles. After construction the scalar fields are fixed, but the PDS
 * dictionary and PSD2 data can still grow through the public Add methods. The static helpers need
 * no instance and read strings from the shared localization resource manager.
 */
namespace Dalbetec.XSign4Net
{
    using Dalbetec.Localization;
    using Dalbetec.XSign4Net.Internal;
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;

    public class QCResult
    {
        /// <summary>
        /// Maps a language key to the URLs added for it, in insertion order; both constructors
        /// create it empty before anything else touches it, so AddPDS never meets a null
        /// dictionary.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> pdsList;
        private readonly QualificationBasedOn qualificationSource;
        private readonly Regulation regulation;
        private readonly Qualification qualification;
        private readonly Statement statement;
        private readonly double limitValue;
        private readonly string limitValueCurrency;
        private readonly uint retentionPeriod;
        /// <summary>
        /// Stored as a bit mask widened from uint and tested only through IsOfType.
        /// </summary>
        private readonly long types;
        /// <summary>
        /// Null means no PSD2 block: the public constructor always leaves it null, and the native
        /// constructor sets it only when pPSD2QCType is non-zero.
        /// </summary>
        private PSD2QCType psd2QCType;

        /// <summary>
        /// Only a TSL-based or Dalbetec-based qualification counts as qualified; every other
        /// source, including QC_QSOURCE_NONE, returns false.
        /// </summary>
        public static bool IsBasedOnQualifiedSource(QualificationBasedOn qualificationBasedOn)
        {
            return ((qualificationBasedOn == QualificationBasedOn.QC_QSOURCE_TSL) || (qualificationBasedOn == QualificationBasedOn.QC_QSOURCE_DALBETEC));
        }

        /// <summary>
        /// With checkSource true, any source that IsBasedOnQualifiedSource rejects yields the
        /// localized unknown text before the qualification is looked at; passing false skips that
        /// test. For example QUALIFICATION_QUALIFIED with TYPE_TS_TOKEN gives the qualified_ts text
        /// and with any other holder type the qualified_signature text, while
        /// QUALIFICATION_BASED_ON_QUALIFIED ignores the holder type.
        /// </summary>
        public static string GetQualification(Qualification qual, TypeOfHolder type, QualificationBasedOn qualificationBasedOn, bool checkSource = true)
        {
            System.Resources.ResourceManager resMan = LocalizedString.Instance.ResourceManager;
            if (checkSource && !IsBasedOnQualifiedSource(qualificationBasedOn))
            {
                return resMan.GetString("x509si_unkown");
            }
            switch (qual)
            {
                case Qualification.QUALIFICATION_QUALIFIED:
                    if (type == TypeOfHolder.TYPE_TS_TOKEN)
                    {
                        return resMan.GetString("qualified_ts");
                    }
                    return resMan.GetString("qualified_signature");

                case Qualification.QUALIFICATION_BASED_ON_QUALIFIED:
                    return resMan.GetString("based_on_qualified_certificate");

                case Qualification.QUALIFICATION_NON_QUALIFIED:
                    if (type == TypeOfHolder.TYPE_TS_TOKEN)
                    {
                        return resMan.GetString("non_qualified_ts");
                    }
                    return resMan.GetString("non_qualified_signature");
            }
            // A qualification value matching none of the cases above falls through to an empty
            // string rather than throwing.
            return "";
        }

        /// <summary>
        /// Matches the value exactly against three members; a value equal to none of them gives an
        /// empty string.
        /// </summary>
        public static string GetType(Dalbetec.XSign4Net.Type t)
        {
            System.Resources.ResourceManager resMan = LocalizedString.Instance.ResourceManager;
            switch (t)
            {
                case Dalbetec.XSign4Net.Type.QC_TYPE_SIGN:
                    return resMan.GetString("type_sign");

                case Dalbetec.XSign4Net.Type.QC_TYPE_SEAL:
                    return resMan.GetString("type_seal");

                case Dalbetec.XSign4Net.Type.QC_TYPE_WEB:
                    return resMan.GetString("type_web");
            }
            return "";
        }

        /// <summary>
        /// The qualification source is fixed to QC_QSOURCE_NONE here, so GetQualification with
        /// source checking reports such a result as unknown.
        /// </summary>
        public QCResult(Regulation regulation, Qualification qualification, Statement statement, double limitValue, string limitValueCurrency, uint retentionPeriod, uint types)
        {
            this.regulation = regulation;
            this.qualification = qualification;
            this.statement = statement;
            this.limitValue = limitValue;
            this.limitValueCurrency = limitValueCurrency;
            this.retentionPeriod = retentionPeriod;
            this.types = types;
            this.pdsList = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            this.psd2QCType = null;
            this.qualificationSource = QualificationBasedOn.QC_QSOURCE_NONE;
        }

        /// <summary>
        /// Copies the native result field by field, casting raw numeric codes to the managed enums
        /// with no range check.
        /// </summary>
        internal QCResult(Dalbetec.XSign4Net.Internal.XS_QC_RESULT qc_result)
        {
            this.regulation = (Regulation)qc_result.regulation;
            this.qualification = (Qualification)qc_result.qualification;
            this.statement = (Statement)qc_result.statement;
            this.limitValue = qc_result.limitValue;
            this.limitValueCurrency = XSignString.GetString(qc_result.pLimitValueCurrency);
            this.retentionPeriod = qc_result.retentionPeriod;
            this.types = qc_result.types;
            this.qualificationSource = (QualificationBasedOn)qc_result.qualificationSource;
            // Must be created before the PDS loop below, because AddPDS writes into it.
            this.pdsList = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>>();
            // pPDSList points to an XS_MAP whose pKeyAndValueArray is a contiguous array of
            // keyAndValueCount XS_KEY_AND_VALUE structs.
            XS_MAP map = (XS_MAP) Marshal.PtrToStructure(qc_result.pPDSList, typeof(XS_MAP));
            long keyAndValueList = map.pKeyAndValueArray.ToInt64();
            for (uint i = 0; i < map.keyAndValueCount; i++)
            {
                XS_KEY_AND_VALUE element = (XS_KEY_AND_VALUE) Marshal.PtrToStructure(new IntPtr(keyAndValueList), typeof(XS_KEY_AND_VALUE));
                // Routing each pair through AddPDS means repeated keys collect several URLs under
                // one language.
                this.AddPDS(XSignString.GetString(element.pKey), XSignString.GetString(element.pValue));
                // Steps by the marshalled struct size, so element i is read at base + i * size; if
                // the struct marshals to 16 bytes and the count is 3, reads happen at offsets 0,
                // 16 and 32.
                keyAndValueList += Marshal.SizeOf(typeof(XS_KEY_AND_VALUE));
            }

            if (qc_result.pPSD2QCType == System.IntPtr.Zero)
            {
                this.psd2QCType = null;
            }
            else
            {
                // The PSD2 object must exist before AddPSD2NameAndId and AddRoleToPSD2 run, since
                // both write into it.
                this.psd2QCType = new PSD2QCType();
                XS_PSD2_QC_TYPE psd2 = (XS_PSD2_QC_TYPE)Marshal.PtrToStructure(qc_result.pPSD2QCType, typeof(XS_PSD2_QC_TYPE));
                this.AddPSD2NameAndId(XSignString.GetString(psd2.pNCAName), XSignString.GetString(psd2.pNCAId));
                // Roles arrive as an XS_ROLES_OF_PSP header holding a count and a pointer to
                // contiguous XS_ROLE_OF_PSP entries, walked the same way as the PDS array.
                XS_ROLES_OF_PSP pl = (XS_ROLES_OF_PSP)Marshal.PtrToStructure(psd2.pRolesOfPSP, typeof(XS_ROLES_OF_PSP));
                long ptr = pl.pRoleOfPSP.ToInt64();
                for (uint i = 0; i < pl.ulCount; i++)
                {
                    XS_ROLE_OF_PSP role = (XS_ROLE_OF_PSP)Marshal.PtrToStructure(new IntPtr(ptr), typeof(XS_ROLE_OF_PSP));
                    this.AddRoleToPSD2(XSignString.GetString(role.roleOfPSPName), XSignString.GetString(role.roleOfPSPOid));
                    ptr += Marshal.SizeOf(typeof(XS_ROLE_OF_PSP));
                }
            }
        }

        /// <summary>
        /// Appends url to the list for lang, creating that list on first use: AddPDS("en", a) then
        /// AddPDS("en", b) leaves "en" mapped to [a, b]. Duplicate URLs are kept, and a null lang
        /// throws ArgumentNullException from the dictionary.
        /// </summary>
        public void AddPDS(string lang, string url)
        {
            System.Collections.Generic.List<string> pdsList;
            if (!this.pdsList.TryGetValue(lang, out pdsList))
            {
                pdsList = new System.Collections.Generic.List<string>();
                this.pdsList.Add(lang, pdsList);
            }
            pdsList.Add(url);
        }

        /// <summary>
        /// Requires an existing PSD2 block, which only the native constructor creates; each call
        /// appends, so roles keep call order and duplicates.
        /// </summary>
        public void AddRoleToPSD2(string name, string oid)
        {
            RoleOfPSP role = new RoleOfPSP(name, oid);
            this.psd2QCType.RolesOfPSP.Add(role);
        }

        /// <summary>
        /// Also requires an existing PSD2 block; both NCA fields are overwritten, so the last call
        /// wins.
        /// </summary>
        public void AddPSD2NameAndId(string name, string Id)
        {
            this.psd2QCType.NCAId = Id;
            this.psd2QCType.NCAName = name;
        }

        public Regulation Regulation
        {
            get
            {
                return this.regulation;
            }
        }

        public Qualification Qualification
        {
            get
            {
                return this.qualification;
            }
        }

        public Statement Statement
        {
            get
            {
                return this.statement;
            }
        }

        public double LimitValue
        {
            get
            {
                return this.limitValue;
            }
        }

        public string LimitValueCurrency
        {
            get
            {
                return this.limitValueCurrency;
            }
        }

        public uint RetentionPeriod
        {
            get
            {
                return this.retentionPeriod;
            }
        }

        /// <summary>
        /// True when any bit of type is set in the stored mask. With types 0b101, a flag of 0b100
        /// masks to 0b100 and gives true, while a flag of 0b010 masks to 0 and gives false; a type
        /// value of zero never reports true.
        /// </summary>
        public bool IsOfType(Dalbetec.XSign4Net.Type type)
        {
            return ((this.types & (uint)type) != 0L);
        }
        /// <summary>
        /// Returns the internal dictionary itself, so changes callers make through it show up in
        /// this result.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<string>> PDSList
        {
            get
            {
                return this.pdsList;
            }
        }

        public PSD2QCType PSD2QCType
        {
            get
            {
                return this.psd2QCType;
            }
        }

        public QualificationBasedOn QualificationSource
        {
            get
            {
                return this.qualificationSource;
            }
        }
    }
}
