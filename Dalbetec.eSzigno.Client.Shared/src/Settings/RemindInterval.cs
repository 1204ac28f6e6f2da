/*
 * How often to remind the user. Each member carries a Hungarian Description attribute with its
 * display text, ranging from every start through daily, weekly and monthly to never.
 */
namespace Dalbetec.eSzigno.Client.Shared.Settings
{
	public enum RemindInterval
	{
		[System.ComponentModel.Description("Minden indításnál")]
		ALWAYS,
		[System.ComponentModel.Description("Naponta egyszer")]
		DAILY,
		[System.ComponentModel.Description("Hetente egyszer")]
		WEEKLY,
		[System.ComponentModel.Description("Havonta egyszer")]
		MONTHLY,
		[System.ComponentModel.Description("Soha")]
		NEVER
	}
}
