/*
 * Drives a network loaded from sample.hdv through its display paths: centring and colouring, the
 * mode demo, busy-state locking, file and spreadsheet output, and selection undo. Each test builds
 * the network with ViewHost.Network and then calls the view's members in the order it needs them,
 * such as setELNRenderingDataUp before colouring or the demo. Results that no member returns are
 * read as raw values at fixed offsets into the model, so these tests depend on that layout.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The network on screen, its demo, the results written out, and the selection.</summary>
public class DisplayTests
{
    /// <summary>
    /// Takes the three floats of one bead from a flat RGB array; bead 10 reads indexes 30 to 32.
    /// </summary>
    private static float[] Colour(float[] colours, int bead)
    {
        return colours.Skip(bead * 3).Take(3).ToArray();
    }

    [Fact]
    public void Set_up_for_drawing_the_beads_are_centred_and_coloured_by_chain_or_by_group()
    {
        using (ViewHost host = ViewHost.Network("sample.hdv"))
        {
            host.View.setELNRenderingDataUp();
            // Thirty-six beads with three coordinates each give the 108 floats read here.
            float[] rest = host.Floats(124, 108);
            for (int axis = 0; axis < 3; axis++)
            {
                // Centred means each axis sums to zero over all 36 beads, to two decimal places.
                Assert.Equal(0.0, Enumerable.Range(0, 36).Sum(i => rest[i * 3 + axis]), 2);
            }
            // Beads 0 and 10 are both chain A, in groups 1 and 2; bead 20 is chain B.
            float[] chains = host.Floats(132, 108);
            Assert.Equal(Colour(chains, 0), Colour(chains, 10));
            Assert.NotEqual(Colour(chains, 0), Colour(chains, 20));
            host.View.colourELNGroups();
            float[] groups = host.Floats(132, 108);
            // Beads 0 and 9 share group 1 while bead 10 starts group 2, so group colouring
            // separates 9 from 10 where chain colouring did not.
            Assert.Equal(Colour(groups, 0), Colour(groups, 9));
            Assert.NotEqual(Colour(groups, 0), Colour(groups, 10));
            host.View.colourELNChains();
            // Switching back must restore exactly the chain colours read before, value for value.
            Assert.Equal(chains, host.Floats(132, 108));
        }
    }

    [Fact]
    public void The_demo_moves_the_beads_along_the_mode_by_S_times_the_sine_of_the_phase()
    {
        using (ViewHost host = ViewHost.Network("sample.hdv"))
        {
            host.View.setELNRenderingDataUp();
            host.View.setElasticNetworkModeState(3);
            // Demo mode is off until startDemo, and the displacement stays zero until the first
            // frame.
            Assert.False(host.View.checkELNDemoMode());
            host.View.startDemo();
            Assert.True(host.View.checkELNDemoMode());
            Assert.Equal(0.0, host.View.getRTotal());
            host.View.Render();
            // An eigenvector has unit length, so one frame on it moves the beads by sin(0.1).
            Assert.Equal(Math.Sin(0.1), host.View.getRTotal(), 4);
            // Each Render advances the phase by 0.1, so the second frame is at sin(0.2).
            host.View.Render();
            Assert.Equal(Math.Sin(0.2), host.View.getRTotal(), 4);
            host.View.useAllModes(true);
            host.View.Render();
            // The ten kept modes are orthonormal: together they have length sqrt(10).
            Assert.Equal(Math.Sin(0.3) * Math.Sqrt(10.0), host.View.getRTotal(), 4);
        }
    }

    [Fact]
    public unsafe void The_simulation_mode_cannot_change_while_the_model_is_busy()
    {
        using (ViewHost host = ViewHost.Network("sample.hdv"))
        {
            // An idle model accepts the change and its byte at 68 becomes 1.
            Assert.True(host.View.setChangingSimMode(true));
            Assert.Equal(1, host.Model[68]);
            // A nonzero byte at 69 makes the model busy, so the next request is refused and the
            // byte at 68 keeps its value.
            host.Model[69] = 1;
            Assert.False(host.View.setChangingSimMode(false));
            Assert.Equal(1, host.Model[68]);
        }
    }

    [Fact]
    public unsafe void The_printed_data_loads_back_as_a_PPY_file_and_the_CSV_has_a_row_a_mode()
    {
        // A unique name keeps each run's PPY output apart.
        string ppy = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ppy");
        string folder = Directory.GetCurrentDirectory();
        double[] values;
        using (ViewHost host = ViewHost.Network("sample.hdv"))
        {
            // The ten eigenvalues are copied before printing so that the reload can be compared
            // with them.
            values = host.Doubles(1068, 10);
            std.basic_ofstream fout = new std.basic_ofstream();
            fout.open(ppy);
            host.View.printELN_DATA_(&fout);
            fout.close();
            // The CSV is written into the working directory, so the test moves to the temp folder,
            // and the finally block restores the old folder even when an assertion fails.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try
            {
                host.View.createSpreadSheetDiagnostics();
                string[] rows = File.ReadAllLines("ELN_Diagnostics.csv");
                // A header plus one row per kept mode gives 11 rows; each row is the mode index
                // and its eigenvalue in round-trip format.
                Assert.Equal(11, rows.Length);
                Assert.Equal("0," + values[0].ToString("R", CultureInfo.InvariantCulture), rows[1]);
            }
            finally
            {
                Directory.SetCurrentDirectory(folder);
            }
        }
        // A fresh host reloads through the PPY path, and it must reproduce the ten eigenvalues
        // exactly.
        using (ViewHost host = new ViewHost())
        {
            Assert.True(host.View.recieveELNFileNames(new[] { "sample.hdv", ppy }));
            Assert.Equal(10, host.View.calcMaxPossibleModesStandardFile(host.Bar));
            host.View.setupArraysForElNemoInput();
            host.View.setupSelectedELNemoModes();
            Assert.Equal(values, host.Doubles(1068, 10));
        }
    }

    [Fact]
    public unsafe void Selections_are_undone_one_by_one_and_forces_are_read_once()
    {
        using (ViewHost host = ViewHost.Network("sample.hdv"))
        {
            // The selection list and the per-bead flags are reached through pointers held in the
            // model; the int at 160 counts the listed beads.
            int* list = (int*)*(int*)(host.Model + 152);
            byte* selected = (byte*)*(int*)(host.Model + 148);
            // Beads 3, 7 and 9 are set by hand so that each undo path starts from the same
            // selection.
            Action select = delegate
            {
                list[0] = 3;
                list[1] = 7;
                list[2] = 9;
                selected[3] = selected[7] = selected[9] = 1;
                *(int*)(host.Model + 160) = 3;
            };
            select();
            // Unselecting bead 7 closes the gap, leaving 3 then 9, and clears only its flag.
            host.View.setUnselect(7);
            Assert.Equal(2, *(int*)(host.Model + 160));
            Assert.Equal(new[] { 3, 9 }, new[] { list[0], list[1] });
            Assert.Equal(0, selected[7]);
            host.View.deselectAll();
            Assert.Equal(0, *(int*)(host.Model + 160));
            Assert.Equal(0, selected[3] + selected[9]);
            select();
            host.View.removeAllSelected();
            Assert.Equal(0, *(int*)(host.Model + 160));
            Assert.Equal(0, selected[3] + selected[7] + selected[9]);
            // newForceAdded reports the byte at 828 once and then clears it, so the second call
            // returns false.
            Assert.False(host.View.newForceAdded());
            host.Model[828] = 1;
            Assert.True(host.View.newForceAdded());
            Assert.False(host.View.newForceAdded());
            host.View.stopThreads();
        }
    }
}
