/*
 * Reads and writes the name-to-value metadata of a native object through the library's generic get
 * and set information calls, both with information id 33. Reading takes the map pointer the
 * library returns, copies its header, then steps through the contiguous entry array by the managed
 * size of one entry to build a dictionary. Writing goes the other way: it lays out an unmanaged
 * entry array, builds each entry from newly created native strings, makes the call, and releases
 * strings and array in a finally block whether or not the call succeeded.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Dalbetec.XSign4Net.Internal
{
	internal static class Metadata
	{
		private const uint XSI_METADATA = 33;

		/// <summary>
		/// Both imports bind to the library's generic information entry points under
		/// metadata-specific names; on return the pointer argument of the getter holds the address
		/// of an XS_METADATA_MAP.
		/// </summary>
		[DllImport("xsign.dll", EntryPoint = "XS_GetInformation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private extern static uint XS_GetMetaData(uint handle, uint informationId, ref IntPtr pMetaDataMapStruct);

		[DllImport("xsign.dll", EntryPoint = "XS_SetInformation", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
		private extern static uint XS_SetMetaData(uint handle, uint informationId, ref XS_METADATA_MAP metaDataMapStruct);
		
		/// <summary>
		/// XS_GetMetaData confluence metódus
		/// </summary>
		/// <param name="handle">objektum amihez tartozik</param>
		/// <returns>metadata név -> Érték párok</returns>
		/// <exception cref="Dalbetec.XSign4Net.XSignException">Ha valamilyen hiba történt.</exception>
		internal static IDictionary<string, MetaDataValue> XS_GetMetaData(uint handle)
        {
			IntPtr pStruct = IntPtr.Zero;
			
			// The result code goes through ErrorCodeParser before the returned pointer is read.
			ErrorCodeParser.ParseResult(XS_GetMetaData(handle, XSI_METADATA, ref pStruct));

            XS_METADATA_MAP map = (XS_METADATA_MAP)Marshal.PtrToStructure(pStruct, typeof(XS_METADATA_MAP));
            
            Dictionary<string, MetaDataValue> dictionary = new Dictionary<string, MetaDataValue>();
			
			// Entry j sits at pMetadataArray + j * S, S being SizeOf(XS_METADATA); with three
			// entries the loop reads at offsets 0, S and 2S.
			long i = map.pMetadataArray.ToInt64();
			for (int j = 0; j < map.metadataCount; j++)
			{
				XS_METADATA val = (XS_METADATA)Marshal.PtrToStructure(new IntPtr(i),typeof(XS_METADATA));
				// Dictionary.Add throws ArgumentException if the native array holds the same key
				// twice.
				dictionary.Add(val.Key, new MetaDataValue{Value=val.Value, DisplayName=val.DisplayName});
				i += Marshal.SizeOf(typeof(XS_METADATA));
			}			
			
			return dictionary;
		}
						
		/// <summary>
		/// XS_SetMetaData confluence metódus
		/// </summary>
		/// <param name="handle">objektum ahhoz amihez tartozik</param>
		/// <param name="metaDataMap">metadata</param>
		internal static void XS_SetMetaData(uint handle, IDictionary<string, MetaDataValue> metaDataMap)
        {
			
		    if (handle == XSignSession.XS_INVALID_HANDLE)
            {
                throw new ArgumentException("The given handle is invalid!");

            }
            
			if (metaDataMap == null)
			{
			    throw new ArgumentNullException("metaDataMap");
			}
                        
			//Create XS_METADATA_MAP struct
            XS_METADATA_MAP metaDataMapStruct = new XS_METADATA_MAP();
            
			// Count and array length both come from Keys.Count, so the native side is told exactly
			// as many entries as the loop below writes.
			metaDataMapStruct.metadataCount = (uint)metaDataMap.Keys.Count;
            metaDataMapStruct.pMetadataArray = IntPtr.Zero;
			
			//strings in the xs_metadata struct
			List<XSignString> strings = new List<XSignString>(metaDataMap.Keys.Count * 3);
			
			// The three native strings per entry (key, display name, value) are kept in strings
			// until the finally block, after the native call that uses the entries built from
			// them.
			try
            {
                //alloc pMetadataArray
                metaDataMapStruct.pMetadataArray = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(XS_METADATA)) * metaDataMap.Keys.Count);
                
			    long i = metaDataMapStruct.pMetadataArray.ToInt64();
			
			    foreach (string key in metaDataMap.Keys)
			    {
                    MetaDataValue val = metaDataMap[key];
                    
                    XSignString xSignKey = new XSignString(key);
				    strings.Add(xSignKey);
				
				    // A null or empty display name or value is sent as an empty string; the key is
				    // passed as given.
				    string displayName = string.IsNullOrEmpty(val.DisplayName) ? "" : val.DisplayName;
				    XSignString xSignDisplayName = new XSignString(displayName);
				    strings.Add(xSignDisplayName);
				
				    string value = string.IsNullOrEmpty(val.Value) ? "" : val.Value;
				    XSignString xSignValue = new XSignString(value);
				    strings.Add(xSignValue);
				
				    XS_METADATA valStruct = new XS_METADATA(xSignKey, xSignDisplayName, xSignValue);
				   
				    // fDeleteOld is false because the freshly allocated memory holds no earlier
				    // structure to release.
				    Marshal.StructureToPtr(valStruct, new IntPtr(i), false);
				
				    i += Marshal.SizeOf(typeof(XS_METADATA));
                }
                				
			    ErrorCodeParser.ParseResult(XS_SetMetaData(handle, XSI_METADATA, ref metaDataMapStruct));
             }
             finally
             {
                strings.ForEach(e=>e.Dispose());
                
                //free pMetadataArray
                if (metaDataMapStruct.pMetadataArray != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(metaDataMapStruct.pMetadataArray);
                }
             }
        }
    }
}
