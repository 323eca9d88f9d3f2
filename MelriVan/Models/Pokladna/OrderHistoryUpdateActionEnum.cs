/*
 * Three explicit codes, 0 to 2; Insert is zero, the default.
 */
namespace MelriVan.Models.Pokladna
{
    public enum OrderHistoryUpdateActionEnum
    {
		Insert = 0,
		Update = 1,
		Delete = 2
    }
}
