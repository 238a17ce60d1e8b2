/*
 * Loads the example files into a COpenGL and checks each step from file names to a built network
 * and its modes. On the network path calcMaxPossibleModes must run before setupElasticNetwork. The
 * PPY path instead runs calcMaxPossibleModesStandardFile, setupArraysForElNemoInput and
 * setupSelectedELNemoModes, in that order. Spring counts are checked against a brute-force count
 * of close bead pairs. A triangle whose modes are worked out by hand checks the eigenvalues and
 * one eigenvector directly, read from model offsets 1068 and 1048.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

/// <summary>Loading the ENM files, building the network and its modes, or reading them from a PPY file.</summary>
public class NetworkTests
{
    /// <summary>The bead pairs of an HDV file closer than the cutoff, in angstrom.</summary>
    private static int Pairs(string file, double cutoff)
    {
        // Blank lines and lines starting with # are skipped; on every other line the first three
        // space-separated fields are dropped and the rest are coordinates, so "A 1 1 0.0 0.0 0.0"
        // gives (0, 0, 0).
        double[][] beads = File.ReadAllLines(file).Where(l => l.Trim().Length != 0 && !l.StartsWith("#"))
            .Select(l => l.Split(' ').Skip(3).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray()).ToArray();
        int pairs = 0;
        // Because j starts past i, each pair is counted once, and only when its distance is
        // strictly below the cutoff.
        for (int i = 0; i < beads.Length; i++)
        {
            for (int j = i + 1; j < beads.Length; j++)
            {
                pairs += Math.Sqrt(beads[i].Zip(beads[j], (a, b) => (a - b) * (a - b)).Sum()) < cutoff ? 1 : 0;
            }
        }
        return pairs;
    }

    [Fact]
    public void HDV_files_load_in_list_order_and_a_PPY_file_sets_the_load_mode()
    {
        string extra = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hdv");
        // One bead follows a comment and a blank line, so the loader must skip both for the count
        // to go from 36 to 37.
        File.WriteAllText(extra, "# a comment\n\n  A 1 1 0.0 0.0 0.0\n");
        using (ViewHost host = new ViewHost())
        {
            // A file that is neither HDV nor PPY does not fail the load; without a PPY file the
            // load mode is 0.
            Assert.True(host.View.recieveELNFileNames(new[] { "sample.hdv", "notes.txt" }));
            Assert.Equal(36, host.View.getAmountOfAtoms());
            Assert.Equal(0, host.View.getELN_loadMode());
            // The beads of each HDV file are added in list order, and the PPY file first in the
            // list sets the load mode to 1.
            Assert.True(host.View.recieveELNFileNames(new[] { "sample.ppy", "sample.hdv", extra }));
            Assert.Equal(37, host.View.getAmountOfAtoms());
            Assert.Equal(1, host.View.getELN_loadMode());
        }
    }

    [Fact]
    public void Without_an_HDV_file_the_error_box_shows_and_loading_fails()
    {
        using (ViewHost host = new ViewHost())
        using (Timer closer = new Timer())
        {
            // A timer checks the open forms every 100 ms, records the error box by its title and
            // closes it, so the load can return false.
            string shown = null;
            closer.Interval = 100;
            closer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (form.Text == "Elastic Network Setup Error")
                    {
                        shown = form.Text;
                        form.Close();
                    }
                }
            };
            closer.Start();
            Assert.False(host.View.recieveELNFileNames(new[] { "sample.ppy" }));
            Assert.NotNull(shown);
        }
    }

    [Fact]
    public void The_network_has_a_spring_for_each_pair_closer_than_Rc_and_3N_minus_6_ascending_modes()
    {
        using (ViewHost host = new ViewHost())
        {
            Label label = new Label();
            Assert.True(host.View.recieveELNFileNames(new[] { "sample.hdv" }));
            Assert.Equal(12f, host.View.getRc());
            host.View.parseLabelELN(label);
            // Thirty-six beads give 3 * 36 - 6 = 102 non-rigid modes.
            Assert.Equal(102, host.View.calcMaxPossibleModes(host.Bar));
            host.View.setupElasticNetwork(host.Bar);
            Assert.Equal("Beads: 36  Springs: " + Pairs("sample.hdv", 12.0), label.Text);
            // Setup leaves the progress bar full.
            Assert.Equal(host.Bar.Maximum, host.Bar.Value);
            // Only ten modes are kept by default, though all 102 eigenvalues are stored.
            Assert.Equal(10, host.View.getTotalModes());
            double[] values = host.Doubles(1068, 102);
            // The lowest stored value is above 1e-6, so the six rigid modes are excluded, and the
            // values must not decrease.
            Assert.True(values[0] > 1e-6);
            for (int m = 1; m < 102; m++)
            {
                Assert.True(values[m] >= values[m - 1]);
            }
            Assert.Equal(1.0, host.View.getS());
            // S starts at 1, and calculateForceScaler sets it to the reciprocal of the lowest
            // eigenvalue.
            host.View.calculateForceScaler();
            Assert.Equal(1.0 / values[0], host.View.getS(), 9);
        }
    }

    [Fact]
    public void Max_modes_keeps_every_mode_and_Rc_is_set_in_angstrom()
    {
        using (ViewHost host = new ViewHost())
        {
            Label label = new Label();
            Assert.True(host.View.recieveELNFileNames(new[] { "sample.hdv" }));
            host.View.parseLabelELN(label);
            host.View.setRc(5f);
            Assert.Equal(5f, host.View.getRc());
            // With max modes on, all 102 modes are kept, not ten, and the 5 angstrom cutoff leaves
            // fewer springs.
            host.View.setMaxModes(true);
            host.View.calcMaxPossibleModes(host.Bar);
            host.View.setupElasticNetwork(host.Bar);
            Assert.Equal(102, host.View.getTotalModes());
            Assert.Equal("Beads: 36  Springs: " + Pairs("sample.hdv", 5.0), label.Text);
        }
    }

    /// <summary>
    /// An equilateral triangle of springs k = 0.01: three modes beside the six rigid ones, the
    /// breathing mode at 3k with every bead moving straight out from the centre, and two at 1.5k.
    /// </summary>
    [Fact]
    public void A_triangle_has_the_modes_worked_out_by_hand()
    {
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".hdv");
        // h is the height of an equilateral triangle of side 5, which puts the third bead above
        // the midpoint of the first two.
        double h = 5.0 * Math.Sqrt(3.0) / 2.0;
        File.WriteAllText(file, string.Format(CultureInfo.InvariantCulture, "A 1 1 0 0 0\nA 2 1 5 0 0\nA 3 1 2.5 {0} 0\n", h));
        using (ViewHost host = ViewHost.Network(file))
        {
            // Three beads have nine degrees of freedom; taking away the six rigid ones leaves 3
            // modes.
            Assert.Equal(3, host.View.getMaxModes());
            Assert.Equal(3, host.View.getTotalModes());
            double[] values = host.Doubles(1068, 3);
            Assert.Equal(0.015, values[0], 6);
            Assert.Equal(0.015, values[1], 6);
            Assert.Equal(0.03, values[2], 6);
            // Each mode takes nine doubles from offset 1048, so skipping 18 gives the third mode,
            // the breathing one.
            double[] breathing = host.Doubles(1048, 27).Skip(18).ToArray();
            double[][] corners = { new[] { 0.0, 0.0 }, new[] { 5.0, 0.0 }, new[] { 2.5, h } };
            double dot = 0.0;
            for (int i = 0; i < 3; i++)
            {
                // Each offset from the centroid (2.5, h/3) is divided by its length times sqrt 3,
                // so the three radial parts together form a unit vector; the dot product is ±1
                // only when every bead moves straight outward.
                double x = corners[i][0] - 2.5, y = corners[i][1] - h / 3.0;
                double length = Math.Sqrt(x * x + y * y) * Math.Sqrt(3.0);
                dot += (breathing[i * 3] * x + breathing[i * 3 + 1] * y) / length;
            }
            Assert.Equal(1.0, Math.Abs(dot), 6);
        }
    }

    [Fact]
    public void The_PPY_path_takes_the_file_modes_and_keeps_them_through_the_network_setup()
    {
        string[] file = File.ReadAllLines("sample.ppy");
        double[] fileValues = Enumerable.Range(0, 10).Select(m => double.Parse(file[1 + m * 37], CultureInfo.InvariantCulture)).ToArray();
        using (ViewHost host = new ViewHost())
        {
            Assert.True(host.View.recieveELNFileNames(new[] { "sample.hdv", "sample.ppy" }));
            Assert.Equal(10, host.View.calcMaxPossibleModesStandardFile(host.Bar));
            host.View.setupArraysForElNemoInput();
            host.View.setupSelectedELNemoModes();
            // finalizeEigenValues sets how many modes are kept: 10 here and 4 at the end.
            host.View.finalizeEigenValues(10);
            Assert.Equal(10, host.View.getTotalModes());
            // Building the network after a PPY load must keep the eigenvalues and vectors from the
            // file, not compute new ones.
            host.View.setupElasticNetwork(host.Bar);
            Assert.Equal(fileValues, host.Doubles(1068, 10));
            Assert.Equal(double.Parse(file[2].Split(' ')[2], CultureInfo.InvariantCulture), host.Doubles(1048, 3)[2]);
            host.View.finalizeEigenValues(4);
            Assert.Equal(4, host.View.getTotalModes());
        }
    }
}
