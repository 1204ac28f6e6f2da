/*
 * Holds one mail recipient in public, changeable fields: the address, an optional display name,
 * and a recipient type that stays To unless a constructor sets it. It also turns that recipient
 * into the MAPI interop recipient descriptor.
 */
namespace Dalbetec.Net.MAPI
{
#pragma warning disable 1591

  public class Recipient
  {
    public string Address;
    public string DisplayName;
    public MapiMailMessage.RecipientType RecipientType = MapiMailMessage.RecipientType.To;

    public Recipient(string address)
    {
      this.Address = address;
    }

    public Recipient(string address, string displayName)
    {
      this.Address = address;
      this.DisplayName = displayName;
    }

    public Recipient(string address, MapiMailMessage.RecipientType recipientType)
    {
      this.Address = address;
      this.RecipientType = recipientType;
    }

    public Recipient(string address, string displayName, MapiMailMessage.RecipientType recipientType)
    {
      this.Address = address;
      this.DisplayName = displayName;
      this.RecipientType = recipientType;
    }

    /// <summary>
    /// With no display name, the address goes into Name and Address is left unset. Otherwise Name
    /// gets the display name and Address gets the address. RecipientClass takes the recipient
    /// type's integer value unchanged.
    /// </summary>
    internal MapiMailMessage.MAPIHelperInterop.MapiRecipDesc GetInteropRepresentation()
    {
      MapiMailMessage.MAPIHelperInterop.MapiRecipDesc recip = new MapiMailMessage.MAPIHelperInterop.MapiRecipDesc();
      if (DisplayName == null)
        recip.Name = Address;
      else
      {
        recip.Name = DisplayName;
        recip.Address = Address;
      }
      recip.RecipientClass = (int) RecipientType;
      return recip;
    }

#pragma warning restore 1591
  }
}
