/*
 * Builds the JSON that finishing an order sends, starting from a parsed table reply. A new code
 * with a note and a "+1" on an existing line are applied to the table's own line list. The output
 * must hold only the lines that changed: each line's new totals and its movements, numbered in the
 * order the actions were made. The untouched Kofola line is left out.
 */
using MelriVan.Models.Core;
using MelriVan.Models.Pokladna;
using MelriVan.Services;
using Xunit;

namespace MelriVan.Tests
{
    public class OrderJsonTests
    {
        /// <summary>A 522 reply: the code layout and table 12 with a beer and a kofola already ordered.</summary>
        const string Stul12 = "{\"k\":{\"b\":3,\"s\":[{\"a\":1,\"b\":\"Nápoje\",\"p\":[{\"a\":11,\"b\":\"Nealko\",\"k\":["
            + "{\"a\":101,\"b\":\"Pivo 0,5 l\",\"d\":52.00,\"h\":1},{\"a\":102,\"b\":\"Limonáda\",\"d\":35.50,\"h\":1}]}]}]},"
            + "\"s\":[{\"a\":12,\"b\":\"Stůl 5\",\"d\":140.00,\"e\":3,\"g\":\"2024-05-01 18:30:00.000\",\"p\":["
            + "{\"a\":101,\"b\":0,\"c\":\"Pivo 0,5 l\",\"p\":2,\"k\":52.00,\"e\":52.00,\"o\":104.00},"
            + "{\"a\":103,\"b\":1,\"c\":\"Kofola\",\"p\":1,\"k\":36.00,\"e\":36.00,\"o\":36.00}]}]}";

        [Fact]
        public void Order_json_carries_the_added_and_the_changed_line_only()
        {
            var ct = (ResultStolyExtList)JSONHelper.NetDeserialize(Stul12, typeof(ResultStolyExtList));
            ct.Init();
            // TableDetail.SetOnlyTableInfo: the work copy is the table's own list
            var polozky = ct.Stoly[0].Polozky;
            AppException aEx = null;
            // TableDetail.OrderProcess (a code tapped, with a note), then "+" on the beer (TableDetailHistoryOrderList.Add_Clicked)
            StulObjednavkyWorker.Akce_PolozkaPridat(polozky, -1, ct.KodyRozlozeni.KodFind(102), 2, 0, "bez ledu", ref aEx);
            StulObjednavkyWorker.Akce_PolozkaMnozstviZmena(polozky[0], polozky, 1);
            // In the expected JSON the beer's total is 3 × 52.00 = 156.00 with movement 1 of +1.
            // The Limonáda gets the next line id, 2, a total of 2 × 35.50 = 71.00 and movement 0
            // carrying the note. "o" is the counter 3, "l" is 1 because jePlatba is true, and the
            // quotes in the note are escaped.
            Assert.Null(aEx);

            // TableDetail.CancelOrFinishOrder(false, jePlatba: true)
            Assert.Equal("{\"s\":12,\"o\":3,\"n\":\"k oknu \\\"VIP\\\"\",\"l\":1,\"p\":["
                + "{\"a\":101,\"b\":0,\"c\":\"Pivo 0,5 l\",\"d\":1,\"p\":3,\"k\":52.00,\"e\":52.00,\"o\":156.00,\"r\":[{\"a\":1,\"b\":1,\"c\":52.00}]},"
                + "{\"a\":102,\"b\":2,\"c\":\"Limonáda\",\"d\":2,\"p\":2,\"k\":35.50,\"e\":35.50,\"o\":71.00,\"r\":[{\"a\":0,\"b\":2,\"c\":71.00,\"n\":\"bez ledu\"}]}]}",
                StulObjednavkyWorker.ObjednavkaDokoncitGetJSON(ct.Stoly[0].IdStul, ct.Stoly[0].Objednavka, "k oknu \"VIP\"", true, polozky));
        }
    }
}
