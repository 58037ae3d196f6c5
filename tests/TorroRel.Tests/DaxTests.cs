/*
 * Pins the exact text of the DAX builders, spaces included: DEFINE is written once before the
 * first VAR, each Var callback's text follows "VAR name = " as written, and TopnSkip(n) on a table
 * gives TOPNSKIP(n,0,'table') with no rows skipped.
 */
using TorroRel.Dax;
using Xunit;

namespace TorroRel.Tests
{
    public class DaxTests
    {
        [Fact]
        public void Var_writes_define_once_and_the_callback_text_after_the_name()
        {
            var dax = new DaxBuilder()
                .Var("a", b => b.Write("TOPNSKIP(5,0,'Sales') "))
                .Var("b", b => b.Write("TOPNSKIP(5,5,'Sales') "))
                .Evaluate("b")
                .Build();

            Assert.Equal("DEFINE VAR a = TOPNSKIP(5,0,'Sales') VAR b = TOPNSKIP(5,5,'Sales') EVALUATE b ", dax);
        }

        [Fact]
        public void Evaluate_without_variable_is_followed_by_written_text()
        {
            Assert.Equal("EVALUATE 'Sales'", new DaxBuilder().Evaluate().Write("'Sales'").Build());
        }

        [Fact]
        public void TopnSkip_takes_the_first_rows_of_the_table()
        {
            Assert.Equal("EVALUATE TOPNSKIP(100,0,'Sales')", new DaxQueryTableBuilder("Sales").TopnSkip(100));
        }
    }
}
