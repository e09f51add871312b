/*
 * Logs in for the first time and opens the hours screen, then steps back and forward through the
 * days the back end has loaded, checking each day's date, shift times and total; every check reads
 * only the last command's output through Ultimo.
 */
using Xunit;

namespace torreTo.Tests
{
    public class HorasTests
    {
        [Fact]
        public void HoursShowsTheSeededDaysWithTheirTotalsAndStepsBetweenThem()
        {
            using (var telefono = new Telefono())
            {
                string ultimo = Telefono.Ultimo(telefono.Entrar("ana", "ana2026", "tap btnCheckHours"));
                Assert.Contains("label usuario: Ana Lopez\nlabel Fecha: Thu 10 Dec\n", ultimo);
                Assert.Contains("label start1: 09:00\nlabel end1: 17:00\n", ultimo);
                Assert.Contains("label totalCantidad: 8:00\n", ultimo);

                // One step back from Thu 10 Dec lands on Tue 8 Dec, not Wed 9 Dec, so the screen
                // moves between loaded days rather than calendar days.
                string nocturno = Telefono.Ultimo(telefono.Ejecutar("tap menos"));
                Assert.Contains("label Fecha: Tue 8 Dec\n", nocturno);
                Assert.Contains("label start1: 22:00\nlabel end1: NS\n", nocturno);
                Assert.Contains("label ot: 06:15\n", nocturno);
                Assert.Contains("label totalCantidad: 8:14\n", nocturno);

                // Both taps start from Tue 8 Dec, and the screen after the second one shows Mon 7
                // Dec with a second shift block.
                string dosTurnos = Telefono.Ultimo(telefono.Ejecutar("tap menos", "tap menos"));
                Assert.Contains("label Fecha: Mon 7 Dec\n", dosTurnos);
                Assert.Contains("label start1: 08:00\nlabel end1: 12:30\n", dosTurnos);
                Assert.Contains("label start2: 13:30\nlabel end2: 17:45\n", dosTurnos);
                Assert.Contains("label totalCantidad: 8:45\n", dosTurnos);

                // Next Day stops at the last day loaded.
                string fin = Telefono.Ultimo(telefono.Ejecutar("tap mas", "tap mas", "tap mas"));
                Assert.Contains("label Fecha: Thu 10 Dec\nlabel fisrtS: 1st Shift\nlabel start1Lbl: Start:\nlabel end1Lbl: End:\nlabel start1: 09:00\n", fin);
            }
        }
    }
}
