/*
 * Common base for wrappers around a native object handle; Title, Type and CreationDate query the
 * native library on each access rather than caching. Delete and Encrypt are static so code holding
 * only a handle can call them, and wrappers such as XSignDocument forward their own handle to
 * them. Equality and hash code depend only on the handle, so two wrappers of one native object
 * compare equal.
 */
using System;
using System.Runtime.InteropServices;

using Dalbetec.XSign4Net.Internal;

namespace Dalbetec.XSign4Net
{
	/// <summary>
	/// Az EFile objektumok közös ősosztálya.
	/// </summary>
	public class XSignObject
	{
        /// <summary>
        /// Information id of the XSI_ATTRIBUTES_2 struct read by XS_GetInformation.
        /// </summary>
        private const uint XSI_ATTRIBUTES_2_INFORMATION = 32;

        protected uint mHandle;

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static uint XS_Delete(ref XS_DELETE_DATA deleteData);

        [DllImport("xsign.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private extern static uint XS_Encrypt(uint handle);
		

		/// <summary>
		/// Konstruktor
		/// </summary>
		/// <param name="handle">Handle</param>
        internal XSignObject(uint handle)
		{
            mHandle = handle;
		}		

        #region Delete implementation
        internal static void Delete(uint handle)
        {
            // XS_Delete takes the handle wrapped in an XS_DELETE_DATA struct, unlike XS_Encrypt,
            // which takes the bare handle.
            XS_DELETE_DATA data = new XS_DELETE_DATA(handle);

            ErrorCodeParser.ParseResult(XS_Delete(ref data));
        }
        #endregion

        #region Encrypt implementation
        internal static void Encrypt(uint handle)
        {
            ErrorCodeParser.ParseResult(XS_Encrypt(handle));
        }
        #endregion                
        
        /// <summary>
        /// Az Objektum azonosítója.
        /// </summary>
        internal uint Handle
        {
            get{return mHandle;}
        }

		/// <summary>
		/// Az Objektum címe.
		/// </summary>
		public String Title
		{
			get{return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_TITLE);}
			set{XSInformationUtils.XS_SetStringInformation(mHandle, XS_INFORMATION.XSI_TITLE, value);}
		}

		/// <summary>
		/// Az Objektum típusa.
		/// </summary>
		public virtual String Type
		{
			get{return XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_TYPE);}
		}
		
		/// <summary>
		/// Az objektum generálásának időpontja.
		/// </summary>
		public DateTime CreationDate
		{
			// DateTime.Parse uses the current culture and throws FormatException if the native
			// string does not parse.
			get{return DateTime.Parse(XSInformationUtils.XS_GetStringInformation(mHandle, XS_INFORMATION.XSI_CREATION_DATE));}
		}

		/// <summary>
		/// XSignObject egyenlőségének összehasonlítása.
		/// </summary>
		/// <param name="obj">Összehasonlítandó XSignObject.</param>
		/// <returns>Két objektum egyenlő-e, a mHandle mezők összehasonlításával.</returns>
		public override bool Equals(Object obj)
		{
			XSignObject sign = obj as XSignObject;
			if (sign == null)
			{
				return false;
			}
			// Any subclass with the same handle counts as equal, since only the handle is
			// compared.
			return sign.mHandle == mHandle;
		}

		public override int GetHashCode()
		{
			// Matches Equals: equal handles give equal hash codes.
			return mHandle.GetHashCode();
		}
		
        internal XSI_ATTRIBUTES_2 XS_GetInformation()
        {
			return XSInformationUtils.XS_GetInformation<XSI_ATTRIBUTES_2>(mHandle, XSI_ATTRIBUTES_2_INFORMATION);            
		}
        		
	}
}
