/*
 * Least-squares fits over a window of samples. RegAnalyze stores the window size in setup and a
 * copy of the data in analyze. It derives an error and a correlation measure from each subclass's
 * y(i). LinearAnalyze fits a line and ParabolicAnalyze a parabola, both over a time axis centred
 * in the window. Sums of powers of t are prepared in setup, so setup must run before analyze, and
 * analyze needs at least a window's worth of values. ParabolicAnalyze can also locate the vertex
 * and solve a sensitivity value, which its static Test routine exercises.
 */
using System;

namespace TORLAFEN.Chart.Indicators {
	public abstract class RegAnalyze {
		public RegAnalyze() {}
		protected int m_nWindowSize;

		public abstract double  y(double i);
		public abstract double derivative(double x);
		protected double[]  m_pData = new double[0];

		public virtual void setup(int nWindow) {
			m_nWindowSize = nWindow;
		}

		public virtual void analyze(double[] data) {
			m_pData = (double[])data.Clone();
		}

		/// <summary>
		/// Root-mean-square gap between the stored samples and the fit: sqrt(sum((data - y)^2) /
		/// n). A window of 0 gives NaN, and a window longer than the stored data throws.
		/// </summary>
		public double estimateError( int WindowSize ) {
			double totals = 0;
			for( int i = 0; i < WindowSize; i++ ) {
				totals += sqr(m_pData[ i ] - y(i) );
			}
			return   Math.Sqrt( totals/WindowSize );
		}

		public double estimateError() {
			return estimateError(m_nWindowSize);
		}
		/// <summary>
		/// Divides the covariance between the samples and the fitted values by the product of the
		/// two summators' standard deviations.
		/// </summary>
		public double correlation() {
			double averageX  = 0;
			double averageY = 0;
			StdDevSummator MySXSummator = new StdDevSummator();
			StdDevSummator MySYSummator = new StdDevSummator();
			MySXSummator.Start(0, m_nWindowSize);
			MySYSummator.Start(0, m_nWindowSize);
			int i;
			for( i = 0; i < m_nWindowSize; i++ ) {
				MySXSummator.Add(i, m_pData[i]);
				MySYSummator.Add(i, y(i));
			}
			averageX = MySXSummator.Average;
			averageY = MySYSummator.Average;
			double Sxy = 0;
			for(int j = 0; j < m_nWindowSize; j++) {
				Sxy += (m_pData[j] - averageX) * (y(j) - averageY);
			}
			// The covariance is divided by n, not n - 1.
			Sxy /= m_nWindowSize;
			
			return Sxy / (MySXSummator.StdDev * MySYSummator.StdDev);
		}
	
		public static double sqr( double a ) {
			return a*a;
		}
	}
	
	public class LinearAnalyze : RegAnalyze
	{
		public LinearAnalyze() {
		}
		public override void setup(int nWindow ) {
			base.setup(nWindow);
			m_nSumTT = 0;
			m_fA0 = m_fA1 = 0;
			// t is centred on the window. For a window of 5, t runs -2 to 2 and SumTT = 4+1+0+1+4
			// = 10. For a window of 4, t runs -2 to 1 and SumTT = 6.
			int i = -nWindow/2;
			for(int k = 0; k < nWindow; k ++) {
				m_nSumTT += i*i;
				i ++;
			}
		}
		public override void analyze(double[] data) {
			base.analyze( data );
			double sumY = 0;
			double sumyt = 0;
			int iIdx = -m_nWindowSize / 2;
			for(int i = 0; i < m_nWindowSize; i ++) {
				sumY += data[i];
				sumyt += iIdx * data[i];
				iIdx ++;
			}
			// t averages -0.5 over an even window and 0 over an odd one; the least-squares slope
			// and the value at t = 0 take that mean into account.
			double tMean = (m_nWindowSize % 2 == 0) ? -0.5 : 0;
			// Example: window 4 with data 1,2,3,4. Then sumY = 10, sumyt = 0, tMean = -0.5, so A1
			// = (0 + 5) / (6 - 1) = 1 and A0 = 2.5 + 0.5 = 3, the value at t = 0.
			m_fA1 = (sumyt - tMean * sumY) / (m_nSumTT - m_nWindowSize * tMean * tMean);
			m_fA0 = sumY / m_nWindowSize - m_fA1 * tMean;
		}
		protected double  m_fA0;
		protected double  m_fA1;
		protected int m_nSumTT;

		public double a0() {
			return m_fA0;
		}
		public double a1() {
			return m_fA1;
		}

		/// <summary>
		/// Index i is shifted by half the window (integer division) onto centred t. In the example
		/// above, y(2) = 3 and y(0) = 1.
		/// </summary>
		public override double  y( double i ) {
			i -= m_nWindowSize / 2;
			return a0() + a1() * i;
		}
		/// <summary>
		/// A line's derivative is its slope at every x.
		/// </summary>
		public override double derivative(double x) {
			x -= m_nWindowSize / 2;
			return a1();
		}
	}
	
	
	public class ParabolicAnalyze : RegAnalyze {
		/// <summary>
		/// Runs each sample data set once for every combination of SensivityEnd and SensivityFunc.
		/// The combination is passed through the static fields.
		/// </summary>
		public static void Test() {
			TestFunc[] Tests = new TestFunc[]{
				new TestFunc(TestHor),
				new TestFunc(TestLine),
				new TestFunc(TestAfterPeak),
				new TestFunc(TestBeforePeak)
			};
			foreach(TestFunc Test in Tests)
				foreach(SensivityEnd end in Enum.GetValues(typeof(SensivityEnd)))
				{
					test_end = end;
					foreach(SensivityFunc func in Enum.GetValues(typeof(SensivityFunc))) {
						test_func = func;
						Test();
					}
				}
		}
		private delegate void TestFunc();
		static SensivityFunc test_func;
		static SensivityEnd test_end;
		private static void Test(double[] data) {
			ParabolicAnalyze anal = new ParabolicAnalyze();
			anal.setup(data.Length);
			anal.analyze(data);
			// The last three samples are treated as the forecast part; with 13 samples, 10 are
			// known.
			int KnownWindows = data.Length - 3;
			int ForecastWindows = data.Length - KnownWindows;

			double sensitivity;

			sensitivity = anal.Sensitivity(test_func, test_end, KnownWindows);
			double l = data[KnownWindows - 1];
			// Overwrites the forecast samples with the solved value, as a ramp (Linear) or a
			// constant step (Jump), then refits.
			for(int i = 1, j = KnownWindows; j < data.Length; j ++, i ++) 
			{
				if(test_func == SensivityFunc.Linear)
					data[j] = l + i * sensitivity;
				else
					data[j] = l + sensitivity;
			}
			anal.analyze(data);
			sensitivity = anal.Sensitivity(test_func, test_end, KnownWindows);
			double xPeak = anal.Extreame();
			double derivativeOfPeak = data.Length / 2 - xPeak;
			if(derivativeOfPeak < data.Length && derivativeOfPeak > -1) {
				double a0 = data[data.Length - (int)derivativeOfPeak - 1];
				double a1 = data[0];
			}
		}

		private static void TestHor() {
			double[] data = new double[13];
			for(int i = 0; i < data.Length; i ++) 
				data[i] = 1;

			Test(data);			
		}
		private static void TestLine() {
			double[] data = new double[13];
			for(int i = 0; i < data.Length; i ++) 
				data[i] = 1 + i * 0.1;

			Test(data);			
		}
		private static void TestAfterPeak() {
			double[] data = new double[13];

			int it = -data.Length / 2;
			for(int j = 0; j < data.Length; j ++, it ++) 
				data[j] = sqr(it + 1) * 0.1 + 1;

			Test(data);			
		}
		private static void TestBeforePeak() {
			double[] data = new double[13];

			int it = -data.Length / 2;
			for(int j = 0; j < data.Length; j ++, it ++) 
				data[j] = -sqr(it - 10) * 0.01 + 1;

			Test(data);			
		}

		/// <summary>
		/// Also accumulates the sum of t^4, held in long. For a window of 5, SumTT = 10 and SumT4 =
		/// 16+1+0+1+16 = 34.
		/// </summary>
		public override void setup(int nWindow) {
			base.setup(nWindow);
			m_nSumTT = m_nSumT4 = 0;
			m_fA0 = m_fA1 = 0;
			int it = -nWindow/2;
			for( int i = 0; i < nWindow; i ++ ) {
				long temp = it*it;
				m_nSumTT += temp;
				m_nSumT4 += temp*temp;
				it ++;
			}
		}
		public override void analyze(double[] data) {
			base.analyze( data );
			double sumY = 0;
			double sumyt1 = 0;
			double sumyt2 = 0;
			int it = -m_nWindowSize / 2;
			for(int i = 0; i < m_nWindowSize; i ++) {
				sumY += data[i];
				double yt = it * data[i];
				sumyt1 += yt;
				sumyt2 += it * yt;
				it ++;
			}
			// The slope is Σty / Σt². On an odd-length window Σt and Σt³ are zero, so this matches
			// the least-squares slope.
			m_fA1 = sumyt1 / m_nSumTT;
			// Example: window 3 with data 1,0,1 gives SumTT = SumT4 = 2, sumY = 2 and sumyt2 = 2.
			// The two terms are -2 and -3, so A2 = 1. A0 then becomes (2 - 2) / 3 = 0, giving y =
			// t².
			m_fA2 = sumY /( 1.0 * m_nSumTT - 1.0 * m_nSumT4/ m_nSumTT*m_nWindowSize)
				-  1.0 /(m_nSumTT / sumyt2 * (1.0 * m_nSumTT / m_nWindowSize) - m_nSumT4 / sumyt2);
			m_fA0 = (sumY - m_fA2*m_nSumTT)/m_nWindowSize;
		}
		protected double  m_fA0;
		protected double  m_fA1;
		protected double  m_fA2;
		protected long m_nSumTT;
		protected long m_nSumT4;

		public double a0() {
			return m_fA0;
		}
		public double a1() {
			return m_fA1;
		}
		public double a2() {
			return m_fA2;
		}
		public override double derivative(double x) {
			x -= m_nWindowSize/2;
			
			return a1() + 2.0 * a2() * x;
		}
		public override double  y( double i ) {
			i -= m_nWindowSize/2;
			return a0() + ( a1() + a2() * i) * i;
		}
		/// <summary>
		/// The vertex lies at t = -a1 / (2·a2), measured from the window centre. When a2 is 0 it
		/// returns 100000 instead of dividing by zero.
		/// </summary>
		public double Extreame() {
			if(a2() == 0) 
				return 100000;
			else
				return -(a1())/(2.0*a2());
		}
		/// <summary>
		/// The samples after KnownWindow are replaced by lastY + s·w, with weights w = 1, 2, 3… for
		/// Linear or w = 1 for Jump. The method solves for the s that puts the refitted parabola's
		/// derivative at zero at t = fin. The condition a1 + 2·fin·a2 = 0 is linear in s, giving s
		/// = -nom / denom.
		/// </summary>
		public double Sensitivity(SensivityFunc func, SensivityEnd end, int KnownWindow) {
			int ForecastWindow = m_nWindowSize - KnownWindow;

			int fin;

			// With PeakAtThis, fin is the last known sample's centred t: for 13 samples and 10
			// known, fin = -7 + 10 = 3. Otherwise fin = 7, one step past the window's last t of 6.
			if(end == SensivityEnd.PeakAtThis ) {
				fin = -(m_nWindowSize + 1) / 2 + KnownWindow;
			}
			else {
				fin = (m_nWindowSize + 1) / 2;
			}

			double lastY = m_pData[KnownWindow - 1];

			double T = m_nSumTT;
			double T2 = m_nSumT4;

			double S1 = 2.0 * fin * T;
			double S2 = T * T - m_nWindowSize * T2;

			double sum0 = 0;
			double sum1 = 0;
			double sum2 = 0;

			// lastY's share of Σy over the forecast points. The s terms are collected separately
			// in weights, weightsT and weightsTT.
			double sumsens0 = ForecastWindow * lastY;

			int k = -m_nWindowSize/2;
			for(int i = 0; i < KnownWindow; i ++) {
				sum0 += m_pData[i];
				double temp = m_pData[i] * k;
				sum1 += temp;
				sum2 += temp * k;
				k ++;
			}

			double weights = 0;
			double weightsT = 0;
			double lastYT = 0;
			double weightsTT = 0;
			if(func == SensivityFunc.Linear) {
				int w = 1;
				for(int i = 0; i < ForecastWindow; i ++) {
					weights += w;
					weightsT += w * k;
					lastYT += lastY * k;
					sum2 += lastY * k * k;
					weightsTT += w * k * k;
					k ++;
					w ++;
				}
			} else if(func == SensivityFunc.Jump) {
				weights = ForecastWindow;
				for(int i = 0; i < ForecastWindow; i ++) {
					weightsT += k;
					lastYT += lastY * k;
					sum2 += lastY * k * k;
					weightsTT += k * k;
					k ++;
				}
			}
			// nom collects every term without s, and denom collects every coefficient of s.
			double nom = S1 * T * (sum0 + sumsens0) - S1 * m_nWindowSize * sum2 + S2 * (sum1 + lastYT);
			double denom = S2 * weightsT + S1 * T * weights - S1 * m_nWindowSize * weightsTT;

			return -nom/denom;

		}
	}
}
