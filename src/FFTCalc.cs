/*
 * Turns one capture of unsigned samples into a display spectrum. FFTR2Dif subtracts each sample
 * from an offset and applies the selected window. It then runs an in-place radix-2 FFT, scales the
 * result and converts it to the chosen vertical form. When averaging is on, it hands the spectrum
 * to CalcAVG. Input and output share the caller's arrays: FFTDataRe and FFTDataIm are used 1-based
 * with slot 1 holding DC, while FFTAvgRe carries the running average from one call to the next.
 */
using System;

namespace MSO1800
{
    public class FFTCalc
    {
        #region Local defines

        private const double pi = Math.PI;
        private const double pi2 = 2 * Math.PI;
        private const double pi4 = 4 * Math.PI;

        #endregion Local defines

        #region Constructor

        public FFTCalc()
        {
        }

        #endregion Constructor

        #region Methods
        /// <summary>
        /// Overwrites the first 20 entries of AnalogData with i × 1.3 (0, 1.3, 2.6 …) and returns
        /// their sum, 1.3 × 190 = 247; an array shorter than 20 makes the loop throw.
        /// </summary>
        public double FFTAdd(double[] AnalogData)
        {
            int i;
            double sum = 0;

            for (i = 0; i < 20; i++) AnalogData[i] = Convert.ToDouble(i * 1.3);
            for (i = 0; i < 20; i++) sum = sum + (AnalogData[i]);
            return sum;
        }

        /// <summary>
        /// Folds one spectrum into the running mean in FFTAvgRe: with FFTAVGCaptureCount earlier
        /// captures, each entry becomes (old × count + new) / (count + 1), e.g. old 2, count 3, new
        /// 6 gives (6 + 6) / 4 = 3; a count of 0 makes the average equal the new data.
        /// </summary>
        public void CalcAVG(
            double[] FFTDataRe,
            double[] FFTAvgRe,
            double[] FFTMemRe,
            int FFTAVGCaptureCount,
            int FFTSamples)
        {
            for (int i = 0; i < FFTSamples; i++)
                FFTAvgRe[i] = (FFTAvgRe[i] * FFTAVGCaptureCount + FFTDataRe[i]) / (FFTAVGCaptureCount + 1);
        }

        public void CalcDif(double[] FFTAvgRe, double[] FFTMemRe)
        {
        }

        /// <summary>
        /// Works in place in FFTDataRe/FFTDataIm, which need at least FFTSamples + 1 entries
        /// because slot 0 is skipped; the bit-reversal and butterfly loops pair every slot only
        /// when FFTSamples is a power of two. FFTDCComp receives the scaled real DC term before any
        /// mode-specific change.
        /// </summary>
        public void FFTR2Dif(
            UInt16[] AnalogData,
            double[] FFTDataRe,
            double[] FFTDataIm,
            double[] FFTAvgRe,
            double[] FFTMemRe,
            bool FFTDCSuppression,
            UInt16 OffsetVG,
            int FFTwindow,
            int FFTSamples,            //length
            double vBit,
            double vDiv,
            ref double FFTDCComp,
            int FFTMode,
            double sampleInterval,
            int FFTAVGCaptureCount,
            bool FFTAvgStat)
        {
            int i, n;
            double w = 1.0;			// compensatio factor for amplitude by win function others//
            double wlog = 1.0;		// compensatio factor for amplitude for log scale//
            double piba = 1.0;		// compensatio factor for noise//
            UInt16 OffsetVGData = 0;
            double buai = 0.0;
            OffsetVGData = OffsetVG;
            n = FFTSamples;

            //Generate windowing
            switch (FFTwindow)
            {
                // Each case stores OffsetVG minus the raw sample at slot i + 1, multiplied by the
                // window weight, so a sample below the offset gives a positive value; an FFTwindow
                // outside 0–6 matches no case, leaving the arrays as they were and w and piba at
                // 1.0.
                case 0: //Rect window
                    w = 1.0;
                    piba = 1.0;
                    for (i = 0; i < n; i++)
                    {
                        FFTDataRe[i + 1] = OffsetVGData - AnalogData[i/*now*/];
                        FFTDataIm[i + 1] = 0;
                    }
                    break;
                case 1: //flat top window
                    // Only the first and last tenth are tapered by 0.5 − 0.5·cos(10πi/N): weight 0
                    // at i = 0 rising to 1 at i = 0.1N (cos π = −1), and falling from 1 at 0.9N
                    // (cos 9π = −1) to 0 at N (cos 10π = 1); the middle 80% keeps full weight.
                    w = 4 / 3.6;
                    piba = 1.0;
                    for (i = 0; i < n * 0.1; i++)
                    {
                        FFTDataRe[i + 1] = (0.5 + (-0.5 * Math.Cos(pi * 10 * (i) / FFTSamples)) + 0) *
                                            (OffsetVGData - AnalogData[i/*now*/]);
                        FFTDataIm[i + 1] = 0;
                    }
                    //----------
                    for (i = (int)(n * 0.1); i < (int)(n * 0.9); i++)    // middle//
                    {
                        // The first loop compares against the unrounded n × 0.1 while this one
                        // starts at its truncation, so for n = 1024 the sample i = 102 is written
                        // by both and keeps this unweighted value.
                        FFTDataRe[i + 1] = OffsetVGData - AnalogData[i/*now*/];
                        FFTDataIm[i + 1] = 0;
                    }
                    //----------
                    for (i = (int)(n * 0.9); i < n; i++)                // laset  //
                    {
                        FFTDataRe[i + 1] = (0.5 + (-0.5 * Math.Cos(pi * 10 * (i) / FFTSamples)) + 0) *
                                            (OffsetVGData - AnalogData[i/*now*/]);
                        FFTDataIm[i + 1] = 0;
                    }
                    break;
                case 2: //triag window
                    // Weight rises as 2i/N from 0 to 1 at i = N/2, then falls as 2 − 2i/N toward
                    // 2/N at the last sample; its mean of 0.5 is what w = 2 offsets.
                    w = 2.0;
                    piba = 1.35;

                    for (i = 0; i < n / 2; i++)
                    {
                        FFTDataRe[i + 1] = (2.0 * i / FFTSamples) * (OffsetVGData - AnalogData[i/*now*/]);
                        FFTDataIm[i + 1] = 0;
                    }
                    for (i = n / 2; i < n; i++)
                    {
                        FFTDataRe[i + 1] = (((-2.0 * i / FFTSamples) + 2.0)) * (OffsetVGData - AnalogData[i/*now*/]);
                        FFTDataIm[i + 1] = 0;
                    }
                    break;
                case 4: //hanning window
                    // Weight 0.5 − 0.5·cos(2πi/N) starts at 0, peaks at 1 at i = N/2 and averages
                    // 0.5, which w = 2 offsets in the amplitude scaling.
                    w = 2.0;
                    piba = 1.5;

                    for (i = 0; i < n; i++)
                    {
                        FFTDataRe[i + 1] = (0.5 + (-0.5 * Math.Cos(pi2 * (i) / FFTSamples))) *
                                            (OffsetVGData - AnalogData[i/*now*/]);
                        FFTDataIm[i + 1] = 0;
                    }
                    break;
                case 3: //hamming 
                    // w equals 1 / 0.54.
                    w = 1.8518518518518516;
                    piba = 1.36;

                    for (i = 0; i < n; i++)
                    {
                        FFTDataRe[i + 1] = (0.53836 + (-0.46164 * Math.Cos(pi2 * (i) / FFTSamples)) + 0) *
                                            (OffsetVGData - AnalogData[i/*now*/]);
                        FFTDataIm[i + 1] = 0;
                    }
                    break;
                case 5: //blackman 
                    w = 3.516513906;
                    piba = 2.96;

                    for (i = 0; i < n; i++)
                    {
                        FFTDataRe[i + 1] = (0.28100 + (-0.52100 * Math.Cos(pi2 * (i) / FFTSamples)) +
                                            (0.19800 * Math.Cos(pi4 * (i) / FFTSamples))) *
                                            (OffsetVGData - AnalogData[i/*now*/]);
                        FFTDataIm[i + 1] = 0;
                    }
                    break;
                case 6: //Blackman harris
                    w = 2.380952380952381;
                    piba = 1.71;

                    for (i = 0; i < n; i++)
                    {
                        FFTDataRe[i + 1] = (0.426590714 + (-0.496560619 * Math.Cos(pi2 * (i) / FFTSamples)) +
                                            (0.076848667 * Math.Cos(pi4 * (i) / FFTSamples))) *
                                            (OffsetVGData - AnalogData[i/*now*/]);
                        FFTDataIm[i + 1] = 0;
                    }
                    break;
            }
            for (i = n; i < FFTSamples; i++) FFTDataRe[i + 1] = FFTDataIm[i + 1] = 0;

            //---------------- reordering of data --------
            int mmax = 1, istep = 0, m = 0;
            long ii = n / 2 + 1, j, k;
            double wr, wi, theta, t2;
            double wpr, wpi, wt, rtp;

            // ii is the 1-based bit-reversed partner of k; slot 1 and slot n are their own
            // reverses, so k runs from 2 to n − 1, and swapping only when k < ii exchanges each
            // pair once. For n = 8 the swaps are slots 2↔5 and 4↔7, i.e. zero-based 1↔4 (001↔100)
            // and 3↔6 (011↔110).
            for (k = 2; k < n; k++)
            {
                if (k < ii)
                {
                    buai = FFTDataRe[k];
                    wt = FFTDataIm[k];
                    FFTDataRe[k] = FFTDataRe[ii];
                    FFTDataIm[k] = FFTDataIm[ii];
                    FFTDataRe[ii] = buai;
                    FFTDataIm[ii] = wt;
                }
                // Adds one to ii in reversed bit order: set bits are cleared from the top down
                // while they are set, then the first clear bit is set.
                j = n / 2;
                while (j < ii)
                {
                    ii = ii - j;
                    j = j / 2;
                }
                ii = ii + j;
            }
            //------FFT ---------
            while (mmax < n)
            {
                // Each pass merges transforms of length istep into length mmax = 2·istep, giving
                // log2(n) passes; theta = π/istep with the negated sine gives the forward e^(−iθ)
                // twiddle.
                istep = mmax;
                mmax = mmax * 2;
                theta = pi / istep;
                wpr = Math.Cos(theta);
                wpi = -Math.Sin(theta);
                wr = 1.0;
                wi = 0;
                // The twiddle wr + i·wi starts at 1 and is rotated by wpr + i·wpi after each i, so
                // no sine or cosine is computed per butterfly.
                for (i = 1; i <= istep; i++)
                {
                    for (m = i; m <= n; m += mmax)
                    {
                        j = m + istep;
                        // Butterfly with t = W·x[j]: x[j] becomes x[m] − t and x[m] becomes x[m] +
                        // t, where m and j = m + istep lie in the two halves of one block.
                        buai = FFTDataRe[j] * wr - FFTDataIm[j] * wi;
                        wt = FFTDataRe[j] * wi + FFTDataIm[j] * wr;
                        FFTDataRe[j] = FFTDataRe[m] - buai;
                        FFTDataIm[j] = FFTDataIm[m] - wt;
                        FFTDataRe[m] = FFTDataRe[m] + buai;
                        FFTDataIm[m] = FFTDataIm[m] + wt;
                    }
                    t2 = wr;
                    wr = wr * wpr - wi * wpi;
                    wi = t2 * wpi + wi * wpr;
                }
            }
            //Now scale the results
            rtp = (vBit / 1000) * w * 2;
            // Bins are divided by N and multiplied by vBit/1000 × w × 2: w undoes the window's
            // average weight and 2 folds the mirrored negative-frequency half into a one-sided
            // amplitude. Only slots 1 to (N + 4)/2 are scaled, e.g. 1–514 for N = 1024, and the
            // modes below read the same range.
            for (i = 1; i <= (FFTSamples + 4) / 2; i++)
            {
                FFTDataRe[i] = FFTDataRe[i] / FFTSamples * rtp;
                FFTDataIm[i] = FFTDataIm[i] / FFTSamples * rtp;
            }
            // Taken before the halving below, so it still carries the factor 2 that DC, having no
            // mirrored half, does not need.
            FFTDCComp = FFTDataRe[1];
            switch (FFTMode)
            {
                case 0: //Linear vertical scale
                    for (i = 0; i < (FFTSamples + 4) / 2; i++)
                    {
                        // The magnitude sqrt(re² + im²) replaces the real part, while FFTDataIm
                        // keeps the imaginary values.
                        wi = Math.Pow(FFTDataRe[i + 1], 2) + Math.Pow(FFTDataIm[i + 1], 2);
                        // Bins with zero power are left as they are.
                        if (wi > 0)
                        {
                            wi = Math.Sqrt(wi);
                            FFTDataRe[i + 1] = wi;

                        }
                    }

                    // Slot 1 (DC) is halved only when positive.
                    if (FFTDataRe[1] > 0)
                        FFTDataRe[1] = FFTDataRe[1] / 2;

                    break;
                case 1://Log vertical scale
                    double FStep = 0;
                    FStep = sampleInterval;
                    //Convert step size to visible freq

                    //Convert to right format
                    if (FStep < 1000)          //Convert ns to GHz
                        FStep = FStep * 1e6;
                    else if (FStep < 1000000)  //Convert um to MHz
                        FStep = FStep * 1e3;

                    // E.g. sampleInterval 5 becomes 5e6; with N = 1000 and piba 1.5 that gives
                    // 7500, so about 38.75 dB is subtracted from every bin.
                    wlog = 10 * Math.Log10(FStep / (double)FFTSamples * piba);
                    // The DC term of a real signal is real: halving it here halves its magnitude
                    // before the conversion to dB.
                    FFTDataRe[1] = FFTDataRe[1] / 2;
                    for (i = 0; i < (FFTSamples + 4) / 2; i++)
                    {
                        wi = Math.Pow(FFTDataRe[i + 1], 2) + Math.Pow(FFTDataIm[i + 1], 2);
                        // Zero-power bins stay at linear 0 instead of taking log10(0).
                        if (wi > 0)
                        {
                            FFTDataRe[i + 1] = Math.Sqrt(wi);
                            FFTDataRe[i + 1] = 20 * Math.Log10(FFTDataRe[i + 1] / 0.316) - wlog;//handle window compensation of DB to align carrier freq
                        }
                    }

                    break;
                case 2: //TOI
                    // Leaves the scaled complex values in both arrays.
                    break;
                case 3: //imag
                    // Copies the imaginary parts into FFTDataRe, so callers read them from the
                    // same array as in the other modes.
                    for (i = 0; i < (FFTSamples + 4) / 2; i++)
                        FFTDataRe[i + 1] = FFTDataIm[i + 1];
                    break;
                case 4: //raw
                default:
                    // Any FFTMode other than 0–3 also lands here and gets the same magnitudes and
                    // DC halving as mode 0.
                    for (i = 0; i < (FFTSamples + 4) / 2; i++)
                    {
                        wi = Math.Pow(FFTDataRe[i + 1], 2) + Math.Pow(FFTDataIm[i + 1], 2);
                        if (wi > 0)
                        {
                            FFTDataRe[i + 1] = Math.Sqrt(wi);
                        }
                    }
                    if (FFTDataRe[1] > 0)
                        FFTDataRe[1] = FFTDataRe[1] / 2;
                    break;
            }
            // Averaging folds in this capture's spectrum.
            if (FFTAvgStat) CalcAVG(FFTDataRe, FFTAvgRe, FFTMemRe, FFTAVGCaptureCount, FFTSamples);

        }
        #endregion Methods
    }
}
