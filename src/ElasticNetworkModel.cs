using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Factorization;

/// <summary>
/// The elastic network model. Besides the offsets the first code reads (0/4 quadrics, 12 sphere
/// list, 120 bead count, 192 load mode, 300/304 max modes, 676 Rc, 728 demo, 936 label, 1004 all
/// modes, 1012 kept modes, 1048 eigenvectors, 1068 eigenvalues, 1144 S, 1332 spheres), it keeps:
/// 124 rest positions, 128 drawn positions, 132 colours (3 floats a bead each); 136 chain, 140
/// residue, 144 group (an int a bead each); 148 selected flags (a byte a bead), 152 selection list
/// (bead indices) with its count at 160; 164 springs with their count at 168; 172 backbone links
/// with their count at 176; 180 PPY eigenvalues, 184 PPY eigenvectors, 188 PPY mode count, 196
/// PPY bead count; 200 ready to draw; 732 demo mode; 736 demo phase. Positions are in model units,
/// angstrom x 10.
/// </summary>
internal partial class Module1
{
	/// <summary>Eight distinct colours, red green blue, for chains and groups.</summary>
	private static readonly float[] ELN_Palette =
	{
		0.9f, 0.2f, 0.2f, 0.2f, 0.5f, 0.9f, 0.2f, 0.8f, 0.3f, 0.9f, 0.8f, 0.2f,
		0.8f, 0.3f, 0.8f, 0.2f, 0.8f, 0.8f, 0.9f, 0.5f, 0.1f, 0.7f, 0.7f, 0.7f
	};

	internal static unsafe ElasticNetworkModel* ElasticNetworkModel_ctor(ElasticNetworkModel* a)
	{
		for (int i = 0; i < 1368; i++)
		{
			*((byte*)a + i) = 0;
		}
		*(float*)((byte*)a + 676) = 120f;
		GcRoot_Construct((gcroot*)((byte*)a + 936));
		return a;
	}

	internal static unsafe void ElasticNetworkModel_initialise(ElasticNetworkModel* a)
	{
		ElasticNetworkModel_InitDisplayLists(a);
	}

	/// <summary>Moves an array kept at offset into a new block of newBytes, keeping its first oldBytes.</summary>
	private static unsafe void ElasticNetworkModel_growArray(ElasticNetworkModel* a, int offset, int oldBytes, int newBytes)
	{
		void* old = (void*)*(int*)((byte*)a + offset);
		void* grown = newArray((uint)newBytes);
		if (oldBytes > 0)
		{
			memmove_s(grown, (uint)newBytes, old, (uint)oldBytes);
		}
		deleteArray((long)old);
		*(int*)((byte*)a + offset) = (int)grown;
	}

	private static void ElasticNetworkModel_progress(ProgressBar bar, int done, int total)
	{
		bar.Value = bar.Minimum + (int)((long)(bar.Maximum - bar.Minimum) * done / Math.Max(total, 1));
	}

	/// <summary>The modes kept: all of them when max modes is set, else the 10 lowest.</summary>
	private static unsafe int ElasticNetworkModel_keptModes(ElasticNetworkModel* a, int available)
	{
		return *(byte*)((byte*)a + 300) != 0 ? available : Math.Min(10, available);
	}

	/// <summary>Appends the beads of an HDV file: a line each, "chain residue group x y z" in angstrom.</summary>
	internal static unsafe void ElasticNetworkModel_loadHDVFile(ElasticNetworkModel* a, string fileName)
	{
		List<string[]> beads = new List<string[]>();
		foreach (string line in File.ReadAllLines(fileName))
		{
			string text = line.Trim();
			if (text.Length != 0 && text[0] != '#')
			{
				beads.Add(text.Split((char[])null, StringSplitOptions.RemoveEmptyEntries));
			}
		}
		int old = *(int*)((byte*)a + 120);
		int count = old + beads.Count;
		ElasticNetworkModel_growArray(a, 124, old * 12, count * 12);
		ElasticNetworkModel_growArray(a, 128, old * 12, count * 12);
		ElasticNetworkModel_growArray(a, 132, old * 12, count * 12);
		ElasticNetworkModel_growArray(a, 136, old * 4, count * 4);
		ElasticNetworkModel_growArray(a, 140, old * 4, count * 4);
		ElasticNetworkModel_growArray(a, 144, old * 4, count * 4);
		ElasticNetworkModel_growArray(a, 148, old, count);
		ElasticNetworkModel_growArray(a, 152, old * 4, count * 4);
		for (int i = old; i < count; i++)
		{
			string[] fields = beads[i - old];
			*(int*)(*(int*)((byte*)a + 136) + i * 4) = fields[0][0];
			*(int*)(*(int*)((byte*)a + 140) + i * 4) = int.Parse(fields[1], CultureInfo.InvariantCulture);
			*(int*)(*(int*)((byte*)a + 144) + i * 4) = int.Parse(fields[2], CultureInfo.InvariantCulture);
			*(byte*)(*(int*)((byte*)a + 148) + i) = 0;
			for (int axis = 0; axis < 3; axis++)
			{
				float value = (float)(double.Parse(fields[3 + axis], CultureInfo.InvariantCulture) * 10.0);
				*(float*)(*(int*)((byte*)a + 124) + (i * 3 + axis) * 4) = value;
				*(float*)(*(int*)((byte*)a + 128) + (i * 3 + axis) * 4) = value;
				*(float*)(*(int*)((byte*)a + 132) + (i * 3 + axis) * 4) = 1f;
			}
		}
		*(int*)((byte*)a + 120) = count;
	}

	/// <summary>
	/// Reads a PPY file: "M N", then per mode its eigenvalue and N lines "dx dy dz". The modes are
	/// kept aside until setupSelectedELNemoModes takes them.
	/// </summary>
	internal static unsafe void ElasticNetworkModel_loadPPYFile(ElasticNetworkModel* a, string fileName)
	{
		string[] numbers = File.ReadAllText(fileName).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		int modes = int.Parse(numbers[0], CultureInfo.InvariantCulture);
		int beads = int.Parse(numbers[1], CultureInfo.InvariantCulture);
		double* values = (double*)newArray((uint)(modes * 8));
		double* vectors = (double*)newArray((uint)(modes * beads * 24));
		int next = 2;
		for (int m = 0; m < modes; m++)
		{
			values[m] = double.Parse(numbers[next++], CultureInfo.InvariantCulture);
			for (int c = 0; c < beads * 3; c++)
			{
				vectors[m * beads * 3 + c] = double.Parse(numbers[next++], CultureInfo.InvariantCulture);
			}
		}
		*(int*)((byte*)a + 180) = (int)values;
		*(int*)((byte*)a + 184) = (int)vectors;
		*(int*)((byte*)a + 188) = modes;
		*(int*)((byte*)a + 196) = beads;
		*(int*)((byte*)a + 192) = 1;
	}

	internal static unsafe void ElasticNetworkModel_calcMaxPossibleModes(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar)
	{
		*(int*)((byte*)a + 304) = *(int*)((byte*)a + 120) * 3 - 6;
		ElasticNetworkModel_AllocateBuffers(a);
		ElasticNetworkModel_progress(ELNcalcProgBar, 1, 1);
	}

	internal static unsafe void ElasticNetworkModel_calcMaxPossibleModesStandardFile(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar)
	{
		*(int*)((byte*)a + 304) = *(int*)((byte*)a + 188);
		ElasticNetworkModel_progress(ELNcalcProgBar, 1, 1);
	}

	/// <summary>A spring for every pair of beads closer than Rc, then the label shows the counts.</summary>
	internal static unsafe void ElasticNetworkModel_setupNetwork(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar)
	{
		int n = *(int*)((byte*)a + 120);
		float* rest = (float*)*(int*)((byte*)a + 124);
		float rc = *(float*)((byte*)a + 676);
		List<int> pairs = new List<int>();
		List<float> lengths = new List<float>();
		for (int i = 0; i < n; i++)
		{
			for (int j = i + 1; j < n; j++)
			{
				float dx = rest[j * 3] - rest[i * 3];
				float dy = rest[j * 3 + 1] - rest[i * 3 + 1];
				float dz = rest[j * 3 + 2] - rest[i * 3 + 2];
				float squared = dx * dx + dy * dy + dz * dz;
				if (squared < rc * rc)
				{
					pairs.Add(i);
					pairs.Add(j);
					lengths.Add((float)Math.Sqrt(squared));
				}
			}
			ElasticNetworkModel_progress(ELNcalcProgBar, i + 1, n);
		}
		int springs = lengths.Count;
		deleteArray(*(int*)((byte*)a + 164));
		SpringDirect* spring = (SpringDirect*)newArray((uint)(springs * 28));
		*(int*)((byte*)a + 164) = (int)spring;
		*(int*)((byte*)a + 168) = springs;
		for (int s = 0; s < springs; s++)
		{
			SpringDirect_Construct((SpringDirect*)((byte*)spring + s * 28), null, null, pairs[s * 2], pairs[s * 2 + 1], lengths[s]);
		}
		if (((GCHandle)new IntPtr(*(int*)((byte*)a + 936))).Target is Label label)
		{
			label.Text = "Beads: " + n + "  Springs: " + springs;
		}
	}

	/// <summary>
	/// The ANM Hessian of the springs, decomposed; the six zero modes are dropped and the rest kept
	/// in ascending order. With a PPY file's modes in use (157) they stay as they are.
	/// </summary>
	internal static unsafe void ElasticNetworkModel_calculateModes(ElasticNetworkModel* a, ProgressBar ELNcalcProgBar)
	{
		if (*((byte*)a + 157) != 0)
		{
			ElasticNetworkModel_progress(ELNcalcProgBar, 1, 1);
			return;
		}
		int dim = *(int*)((byte*)a + 120) * 3;
		float* rest = (float*)*(int*)((byte*)a + 124);
		byte* spring = (byte*)*(int*)((byte*)a + 164);
		int springs = *(int*)((byte*)a + 168);
		double[,] hessian = new double[dim, dim];
		double* d = stackalloc double[3];
		for (int s = 0; s < springs; s++, spring += 28)
		{
			int i = *(int*)(spring + 20) * 3;
			int j = *(int*)(spring + 24) * 3;
			double k = *(float*)(spring + 8);
			for (int p = 0; p < 3; p++)
			{
				d[p] = rest[j + p] - rest[i + p];
			}
			double squared = d[0] * d[0] + d[1] * d[1] + d[2] * d[2];
			for (int p = 0; p < 3; p++)
			{
				for (int q = 0; q < 3; q++)
				{
					double v = k * d[p] * d[q] / squared;
					hessian[i + p, j + q] -= v;
					hessian[j + p, i + q] -= v;
					hessian[i + p, i + q] += v;
					hessian[j + p, j + q] += v;
				}
			}
		}
		ElasticNetworkModel_progress(ELNcalcProgBar, 1, 3);
		Evd<double> IntroSort = Matrix<double>.Build.DenseOfArray(hessian).Evd(Symmetricity.Symmetric);
		ElasticNetworkModel_progress(ELNcalcProgBar, 2, 3);
		int modes = dim - 6;
		double* values = (double*)*(int*)((byte*)a + 1068);
		double* vectors = (double*)*(int*)((byte*)a + 1048);
		for (int m = 0; m < modes; m++)
		{
			values[m] = IntroSort.EigenValues[m + 6].Real;
			for (int c = 0; c < dim; c++)
			{
				vectors[m * dim + c] = IntroSort.EigenVectors[c, m + 6];
			}
		}
		*(int*)((byte*)a + 304) = modes;
		*(int*)((byte*)a + 1012) = ElasticNetworkModel_keptModes(a, modes);
		ElasticNetworkModel_progress(ELNcalcProgBar, 3, 3);
	}

	/// <summary>S = factor, or factor over the lowest eigenvalue when derived.</summary>
	internal static unsafe void ElasticNetworkModel_scaleForces(ElasticNetworkModel* a, float factor, [MarshalAs(UnmanagedType.U1)] bool derive)
	{
		*(double*)((byte*)a + 1144) = derive ? factor / *(double*)*(int*)((byte*)a + 1068) : factor;
	}

	internal static unsafe void ElasticNetworkModel_setupArraysForElNemoInput(ElasticNetworkModel* a)
	{
		ElasticNetworkModel_AllocateBuffers(a);
	}

	/// <summary>Takes the PPY file's modes, as many as the buffers hold, into the eigen buffers.</summary>
	internal static unsafe void ElasticNetworkModel_setupSelectedELNemoModes(ElasticNetworkModel* a)
	{
		int dim = *(int*)((byte*)a + 120) * 3;
		int fileDim = *(int*)((byte*)a + 196) * 3;
		int modes = Math.Min(*(int*)((byte*)a + 304), dim - 6);
		double* values = (double*)*(int*)((byte*)a + 1068);
		double* vectors = (double*)*(int*)((byte*)a + 1048);
		double* fileValues = (double*)*(int*)((byte*)a + 180);
		double* fileVectors = (double*)*(int*)((byte*)a + 184);
		for (int m = 0; m < modes; m++)
		{
			values[m] = fileValues[m];
			for (int c = 0; c < dim; c++)
			{
				vectors[m * dim + c] = c < fileDim ? fileVectors[m * fileDim + c] : 0.0;
			}
		}
		*(int*)((byte*)a + 1012) = ElasticNetworkModel_keptModes(a, modes);
	}

	/// <summary>Only the modes that were read can be kept.</summary>
	internal static unsafe void ElasticNetworkModel_finalizeEigenValues(ElasticNetworkModel* a, int amountRead)
	{
		*(int*)((byte*)a + 1012) = Math.Min(*(int*)((byte*)a + 1012), amountRead);
	}

	/// <summary>Step 1: centres the beads on the origin.</summary>
	internal static unsafe void ElasticNetworkModel_renderingSetupStep1(ElasticNetworkModel* a)
	{
		int n = *(int*)((byte*)a + 120);
		float* rest = (float*)*(int*)((byte*)a + 124);
		for (int axis = 0; axis < 3; axis++)
		{
			double sum = 0.0;
			for (int i = 0; i < n; i++)
			{
				sum += rest[i * 3 + axis];
			}
			float centre = (float)(sum / n);
			for (int i = 0; i < n; i++)
			{
				rest[i * 3 + axis] -= centre;
			}
		}
	}

	/// <summary>Step 2: the drawn positions start at the rest positions.</summary>
	internal static unsafe void ElasticNetworkModel_renderingSetupStep2(ElasticNetworkModel* a)
	{
		uint bytes = (uint)(*(int*)((byte*)a + 120) * 12);
		memmove_s((void*)*(int*)((byte*)a + 128), bytes, (void*)*(int*)((byte*)a + 124), bytes);
	}

	/// <summary>Step 3: the beads take their chain's colour.</summary>
	internal static unsafe void ElasticNetworkModel_renderingSetupStep3(ElasticNetworkModel* a)
	{
		ElasticNetworkModel_colourChains(a);
	}

	/// <summary>Step 4: a backbone link between each bead and the next one of the same chain.</summary>
	internal static unsafe void ElasticNetworkModel_renderingSetupStep4(ElasticNetworkModel* a)
	{
		int n = *(int*)((byte*)a + 120);
		int* chain = (int*)*(int*)((byte*)a + 136);
		deleteArray(*(int*)((byte*)a + 172));
		ELNBackboneData* link = (ELNBackboneData*)newArray((uint)(Math.Max(n - 1, 0) * 8));
		int links = 0;
		for (int i = 0; i + 1 < n; i++)
		{
			if (chain[i] == chain[i + 1])
			{
				*(int*)((byte*)link + links * 8) = i;
				*(int*)((byte*)link + links * 8 + 4) = i + 1;
				links++;
			}
		}
		*(int*)((byte*)a + 172) = (int)link;
		*(int*)((byte*)a + 176) = links;
	}

	/// <summary>Step 5: the model is ready to be drawn.</summary>
	internal static unsafe void ElasticNetworkModel_renderingSetupStep5(ElasticNetworkModel* a)
	{
		*((byte*)a + 200) = 1;
	}

	/// <summary>Colours every bead from the palette by the int kept for it at offset (chain or group).</summary>
	private static unsafe void ElasticNetworkModel_colourBy(ElasticNetworkModel* a, int offset)
	{
		int n = *(int*)((byte*)a + 120);
		int* key = (int*)*(int*)((byte*)a + offset);
		float* colour = (float*)*(int*)((byte*)a + 132);
		for (int i = 0; i < n; i++)
		{
			int entry = (key[i] % 8 + 8) % 8 * 3;
			colour[i * 3] = ELN_Palette[entry];
			colour[i * 3 + 1] = ELN_Palette[entry + 1];
			colour[i * 3 + 2] = ELN_Palette[entry + 2];
		}
	}

	internal static unsafe void ElasticNetworkModel_colourChains(ElasticNetworkModel* a)
	{
		ElasticNetworkModel_colourBy(a, 136);
	}

	internal static unsafe void ElasticNetworkModel_colourGroups(ElasticNetworkModel* a)
	{
		ElasticNetworkModel_colourBy(a, 144);
	}

	internal static unsafe void ElasticNetworkModel_startDemo(ElasticNetworkModel* a)
	{
		*((byte*)a + 728) = 1;
		*(float*)((byte*)a + 736) = 0f;
	}

	internal static unsafe void ElasticNetworkModel_setModeState(ElasticNetworkModel* a, int newState)
	{
		*(int*)((byte*)a + 732) = newState;
	}

	/// <summary>
	/// One frame of the demo: every bead moves from its rest place along the chosen mode, or all
	/// kept modes, by S times the sine of the phase.
	/// </summary>
	internal static unsafe void ElasticNetworkModel_advanceDemo(ElasticNetworkModel* a)
	{
		int dim = *(int*)((byte*)a + 120) * 3;
		float* rest = (float*)*(int*)((byte*)a + 124);
		float* drawn = (float*)*(int*)((byte*)a + 128);
		double* vectors = (double*)*(int*)((byte*)a + 1048);
		bool all = *((byte*)a + 1004) != 0;
		int first = all ? 0 : *(int*)((byte*)a + 732);
		int last = all ? *(int*)((byte*)a + 1012) : first + 1;
		float phase = *(float*)((byte*)a + 736) + 0.1f;
		*(float*)((byte*)a + 736) = phase;
		double amplitude = *(double*)((byte*)a + 1144) * Math.Sin(phase);
		for (int c = 0; c < dim; c++)
		{
			double displacement = 0.0;
			for (int m = first; m < last; m++)
			{
				displacement += vectors[m * dim + c];
			}
			drawn[c] = (float)(rest[c] + amplitude * displacement);
		}
	}

	/// <summary>The square root of the summed squared bead displacements from rest.</summary>
	internal static unsafe double ElasticNetworkModel_getRTotal(ElasticNetworkModel* a)
	{
		int dim = *(int*)((byte*)a + 120) * 3;
		float* rest = (float*)*(int*)((byte*)a + 124);
		float* drawn = (float*)*(int*)((byte*)a + 128);
		double sum = 0.0;
		for (int c = 0; c < dim; c++)
		{
			double d = drawn[c] - rest[c];
			sum += d * d;
		}
		return Math.Sqrt(sum);
	}

	/// <summary>Writes the kept modes in the PPY format, so the output loads back as a PPY file.</summary>
	internal static unsafe void ElasticNetworkModel_printData(ElasticNetworkModel* a, std.basic_ofstream* fout)
	{
		int n = *(int*)((byte*)a + 120);
		int modes = *(int*)((byte*)a + 1012);
		double* values = (double*)*(int*)((byte*)a + 1068);
		double* vectors = (double*)*(int*)((byte*)a + 1048);
		fout->write(modes + " " + n + "\n");
		for (int m = 0; m < modes; m++)
		{
			fout->write(values[m].ToString("R", CultureInfo.InvariantCulture) + "\n");
			for (int i = 0; i < n; i++)
			{
				double* v = vectors + m * n * 3 + i * 3;
				fout->write(string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}\n", v[0], v[1], v[2]));
			}
		}
	}

	/// <summary>ELN_Diagnostics.csv in the working folder: a row per kept mode.</summary>
	internal static unsafe void ElasticNetworkModel_createSpreadSheetDiagnostics(ElasticNetworkModel* a)
	{
		using (StreamWriter csv = new StreamWriter("ELN_Diagnostics.csv"))
		{
			double* values = (double*)*(int*)((byte*)a + 1068);
			csv.WriteLine("Mode,Eigenvalue");
			for (int m = 0; m < *(int*)((byte*)a + 1012); m++)
			{
				csv.WriteLine(m + "," + values[m].ToString("R", CultureInfo.InvariantCulture));
			}
		}
	}

	internal static unsafe void ElasticNetworkModel_unselectAtom(ElasticNetworkModel* a, int atomNumber)
	{
		*(byte*)(*(int*)((byte*)a + 148) + atomNumber) = 0;
	}

	/// <summary>Takes the bead out of the selection list, keeping the order of the rest.</summary>
	internal static unsafe void ElasticNetworkModel_removeSelectedAtom(ElasticNetworkModel* a, int atomNumber)
	{
		int* list = (int*)*(int*)((byte*)a + 152);
		int count = *(int*)((byte*)a + 160);
		int kept = 0;
		for (int i = 0; i < count; i++)
		{
			if (list[i] != atomNumber)
			{
				list[kept++] = list[i];
			}
		}
		*(int*)((byte*)a + 160) = kept;
	}

	internal static unsafe void ElasticNetworkModel_removeAllSelected(ElasticNetworkModel* a)
	{
		int* list = (int*)*(int*)((byte*)a + 152);
		for (int i = 0; i < *(int*)((byte*)a + 160); i++)
		{
			ElasticNetworkModel_unselectAtom(a, list[i]);
		}
		*(int*)((byte*)a + 160) = 0;
	}
}
