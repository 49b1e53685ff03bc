using System;
using System.Windows.Forms;
using MSO1800;
using Xunit;

namespace MSO1800.Tests
{
    public class FFTTests
    {
        /// <summary>
        /// Bin of the largest value in 1..511 of a 1-based spectrum (bin k at index k+1).
        /// </summary>
        private static int PeakBin(double[] re)
        {
            int peak = 1;
            for (int k = 1; k < 512; k++)
            {
                if (re[k + 1] > re[peak + 1])
                {
                    peak = k;
                }
            }
            return peak;
        }

        /// <summary>
        /// FFTR2Dif of 1024 samples at 4 mV a count, each sample counts(i) above the 512 middle;
        /// averaging into avg when one is given (first capture, count 0).
        /// </summary>
        private static double[] Spectrum(int window, int mode, Func<int, double> counts, double[] avg, out double dcComp)
        {
            ushort[] data = new ushort[1024];
            for (int i = 0; i < 1024; i++)
            {
                data[i] = (ushort)Math.Round(512 - counts(i));
            }
            double[] re = new double[1026];
            dcComp = 0;
            new FFTCalc().FFTR2Dif(data, re, new double[1026], avg ?? new double[1026], new double[1026], false, 512, window, 1024, 4.0, 500, ref dcComp, mode, 5000, 0, avg != null);
            return re;
        }

        /// <summary>
        /// 0.4 V sine (100 counts) with exactly 16 periods in the record.
        /// </summary>
        private static double Sine(int i)
        {
            return 100 * Math.Sin(2 * Math.PI * 16 * i / 1024);
        }

        [Fact]
        public void FftModeShowsTheDemoSineAtItsBinAndFollowsTheRate()
        {
            frmDSO form = TestForm.Start();
            try
            {
                // 500 kSa/s, then 200 kSa/s: 20.48 and 51.2 periods in the 1024 samples.
                TestForm.Get<KnobControl.KnobControl>(form, "knobRate").Value = 10;
                TestForm.Get<ToolStripButton>(form, "btnFFT").PerformClick();
                form.GoCap.PerformClick();
                int[] peaks = new int[2];
                for (int step = 0; step < 2; step++)
                {
                    TestForm.Tick(form);
                    TestForm.Tick(form);
                    // The demo sine has 100000 / sampleInterval samples a period.
                    peaks[step] = PeakBin(TestForm.Get<double[][]>(form, "FFTDataRe")[0]);
                    Assert.Equal((int)Math.Round(1024.0 * form.HW.vars.sampleInterval / 100000), peaks[step]);
                    TestForm.Call(form, "frmDSO_KeyPress", form, new KeyPressEventArgs('-'));
                }
                Assert.True(peaks[1] > peaks[0]);
            }
            finally
            {
                TestForm.Stop(form);
            }
        }

        /// <summary>
        /// Each window's compensation brings the peak back to the sine's 0.4 V (within 2%; the
        /// Hamming, Blackman and Blackman-Harris factors are rounded).
        /// </summary>
        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        public void EachWindowPutsTheSineAtItsBinWithItsAmplitude(int window)
        {
            double dcComp;
            double[] re = Spectrum(window, 4, Sine, null, out dcComp);

            Assert.Equal(16, PeakBin(re));
            Assert.InRange(re[17], 0.392, 0.408);
        }

        /// <summary>
        /// Linear and raw: volts; log: dB against 0.316 V less 10 log10(FStep / 1024 * piba),
        /// where an interval of 5000 ns gives FStep 5e6.
        /// </summary>
        [Theory]
        [InlineData(0, 0.4)]
        [InlineData(1, 2.0475 - 36.8867)]
        [InlineData(4, 0.4)]
        public void EachModeScalesThePeak(int mode, double expected)
        {
            double dcComp;
            Assert.Equal(expected, Spectrum(0, mode, Sine, null, out dcComp)[17], 2);
        }

        /// <summary>
        /// With averaging on, the first capture (count 0) makes the average its own spectrum.
        /// </summary>
        [Fact]
        public void AveragingFoldsInThisCapturesSpectrum()
        {
            double[] avg = new double[1026];
            double dcComp;
            double[] re = Spectrum(0, 4, Sine, avg, out dcComp);

            Assert.InRange(re[17], 0.392, 0.408);
            Assert.Equal(re[17], avg[17]);
        }

        [Fact]
        public void ConstantInputGivesOnlyTheDCTerm()
        {
            double dcComp;
            double[] re = Spectrum(0, 4, i => 50, null, out dcComp);

            // FFTDCComp keeps the scaled value before the halving (twice the DC); the raw DC bin
            // is halved back to the 0.2 V the samples hold, and no other bin gets any.
            Assert.Equal(0.4, dcComp, 9);
            Assert.Equal(0.2, re[1], 9);
            Assert.InRange(re[PeakBin(re) + 1], 0.0, 1e-9);
        }
    }
}
