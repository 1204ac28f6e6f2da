/*
 * Carries the data of a cancelable metadata event on a dossier, document or archive object, giving
 * handlers its title, ID, metadata dictionary and a read-only flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Dalbetec.XSign4Net;

namespace Dalbetec.eSzigno.Client.Shared.Schemas
{
    public class MetaDataEventArgs : CancelEventArgs
    {
        public enum OType { dossier, document, archive };

        public String Title { get; set; }

        public string ObjectID { get; set; }

        private IDictionary<string, MetaDataValue> mMetaData;
  
        private bool mReadOnly;

        public OType Type;

        public MetaDataEventArgs(bool readOnly, bool cancel, string title, IDictionary<string, MetaDataValue> metaData, OType type, string objectID = "")
            : base(cancel)
        {
            Title = title;
            // The caller's dictionary is kept by reference, so the caller sees any change a
            // handler makes to its entries; ReadOnly is only reported here, not enforced.
            mMetaData = metaData;
            mReadOnly = readOnly;
            Type = type;
            ObjectID = objectID;
        }
       
        public IDictionary<string, MetaDataValue> MetaData
        {
            get { return mMetaData; }
        }

        public bool ReadOnly
        {
            get { return mReadOnly; }
        }
    }
}
