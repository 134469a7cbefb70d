/*
 * Parabolic stop-and-reverse indicator that writes one SAR value per bar into output column 0.
 * Recalculate first finds, when needed, the bar where a trend first shows. FillTrail then walks
 * forward from LastReverse, applying the SAR rule and flipping direction when price crosses it. At
 * each flip the working trend state is saved into the fields, so a later pass resumes from the
 * last reversal rather than bar 0, unless it starts before that bar.
 */
using System;
using System.Drawing;
using TORLAFEN.Chart.Details;

namespace TORLAFEN.Chart.Indicators
{
	[TimeSeries("Parabolic SAR", "SAR", "Channels", AreaScale.Any, SourceScale = AreaScale.Stock)]
	public class ParabolicSAR : Indicator
	{
		private double _Step = 0.02;
		private double _Maximum = 0.2;

		const int HighIndex = 0;
		const int LowIndex = 1;
		const int CloseIndex = 3;

		protected internal override DataSeries[] DefaultSubseries
		{
			get
			{
				DataSeries[] result = new DataSeries[1];
				result[0] = new DataSeries(this, "SAR", new ChartStyle(SeriesChartType.Point, System.Drawing.Color.Lime));
				return result;
			}
		}

		public double Step
		{
			get { return _Step; }
			set
			{
				if (_Step != value)
				{
					_Step = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		public double Maximum
		{
			get { return _Maximum; }
			set
			{
				if (_Maximum != value)
				{
					_Maximum = value;
					OnChanged(DataChangedMode.Insert);
				}
			}
		}

		protected internal override int MinPointCount
		{
			get
			{
				return 3;
			}
		}

		/// <summary>
		/// -1 means no trend has been found yet; otherwise FillTrail resumes at this bar.
		/// </summary>
		int LastReverse = -1;
		bool IsLong = true;

		double Lowest, Highest;
		double EP, Start, SAR;

		public override void Recalculate(RecalculateArg arg)
		{
			if (arg.Start < LastReverse)
			{
				LastReverse = -1;
			}
			if (LastReverse == -1)
			{
				FindFirstReverse(arg);
			}
			if (LastReverse > -1)
			{
				FillTrail(arg);
			}
		}

		private void FillTrail(RecalculateArg arg)
		{
			// Work happens on locals, and the fields change only at a reversal. This keeps them
			// equal to the state entering bar LastReverse, so a resumed pass replays that bar from
			// the same inputs.
			bool bLong = IsLong;
			double dblLowest = Lowest, dblHighest = Highest;
			double dblEP = EP, dblStart = Start, dblSAR = SAR;

			for (int i = LastReverse; i < arg.End; i++)
			{
				double high = arg.Stock[i, HighIndex];
				double low = arg.Stock[i, LowIndex];
				double prevhigh = arg.Stock[i - 1, HighIndex];
				double prevlow = arg.Stock[i - 1, LowIndex];
				double ppprevhigh = arg.Stock[i - 2, HighIndex];
				double ppprevlow = arg.Stock[i - 2, LowIndex];
				double prevsar = arg.RArray[i - 1, 0];

				if ((bLong && low < prevsar) || (!bLong && high > prevsar))
				{
					//Change trend
					LastReverse = i;
					IsLong = bLong;
					Lowest = dblLowest;
					Highest = dblHighest;
					EP = dblEP;
					Start = dblStart;
					SAR = dblSAR;

					dblStart = Step;

					if (bLong)
					{
						dblEP = low;
						dblLowest = low;
						// A long trend broken from below restarts with SAR at the prior trend's
						// highest high; the short branch uses the lowest low.
						arg.RArray[i, 0] = dblHighest;
					}
					else
					{
						dblEP = high;
						dblHighest = high;
						arg.RArray[i, 0] = dblLowest;
					}
					bLong = !bLong;
					continue;
				}

				// Moves SAR toward the extreme point by the acceleration factor: prevsar 10, EP 12
				// and factor 0.02 give 10.04.
				dblSAR = prevsar + dblStart * (dblEP - prevsar);

				if (bLong)
				{
					if (dblEP < high)
					{
						// Each bar that sets a new high raises the factor by Step, never past
						// Maximum.
						if (dblStart + Step <= Maximum)
						{
							dblStart = dblStart + Step;
						}
					}

					if (high < prevhigh && i == 1)
					{
						dblSAR = prevsar;
					}

					double limit = prevlow;
					if (dblSAR > limit)
					{
						dblSAR = limit;
					}

					limit = ppprevlow;
					if (dblSAR > limit)
					{
						dblSAR = limit;
					}

					// If even the clamped SAR is above this bar's low, the trend flips here.
					if (dblSAR > low)
					{
						LastReverse = i;
						IsLong = bLong;
						Lowest = dblLowest;
						Highest = dblHighest;
						EP = dblEP;
						Start = dblStart;
						SAR = dblSAR;

						dblStart = Step;
						bLong = false;
						dblEP = low;
						dblLowest = low;
						arg.RArray[i, 0] = dblHighest;
						continue;
					}

					if (dblEP < high)
					{
						dblHighest = high;
						dblEP = high;
					}
				}
				else
				{
					if (dblEP > low)
					{
						if (dblStart + Step <= Maximum)
						{
							dblStart = dblStart + Step;
						}
					}

					if (low < prevlow && i == 1)
					{
						dblSAR = prevsar;
					}

					double limit = prevhigh;
					if (dblSAR < limit)
					{
						dblSAR = limit;
					}

					limit = ppprevhigh;
					if (dblSAR < limit)
					{
						dblSAR = limit;
					}

					if (dblSAR < high)
					{
						LastReverse = i;
						IsLong = bLong;
						Lowest = dblLowest;
						Highest = dblHighest;
						EP = dblEP;
						Start = dblStart;
						SAR = dblSAR;

						dblStart = Step;
						bLong = true;
						dblEP = high;
						dblHighest = high;
						arg.RArray[i, 0] = dblLowest;
						continue;
					}

					if (dblEP > low)
					{
						dblLowest = low;
						dblEP = low;
					}
				}

				arg.RArray[i, 0] = dblSAR;
			}
		}

		/// <summary>
		/// Scans from bar 1 for the first bar with both a higher high and a higher low than the bar
		/// before (long), or both lower (short). Bars that show neither get NaN, and if no such bar
		/// exists LastReverse ends at -1.
		/// </summary>
		private void FindFirstReverse(RecalculateArg arg)
		{
			double prevhigh = arg.Stock[0, HighIndex];
			double prevlow = arg.Stock[0, LowIndex];
			double currenthigh, currentlow;

			Highest = prevhigh;
			Lowest = prevlow;

			currenthigh = 0;
			currentlow = 0;
			IsLong = true;
			LastReverse = 1;

			while (LastReverse < arg.End)
			{
				currenthigh = arg.Stock[LastReverse, HighIndex];
				currentlow = arg.Stock[LastReverse, LowIndex];
				Highest = Math.Max(Highest, currenthigh);
				Lowest = Math.Min(Lowest, currentlow);

				if (currenthigh > prevhigh && currentlow > prevlow)
				{
					// UP - Long
					break;
				}
				if (currenthigh < prevhigh && currentlow < prevlow)
				{
					// DOWN - Short
					IsLong = false;
					break;
				}

				arg.RArray[LastReverse, 0] = double.NaN;
				prevhigh = currenthigh;
				prevlow = currentlow;

				LastReverse++;
			}

			if (LastReverse < arg.End)
			{
				// Found first Long/Short
				Start = Step;
				if (IsLong)
				{
					// The first SAR is the previous bar's low for a long trend or its high for a
					// short one, and EP is this bar's high or low.
					arg.RArray[LastReverse, 0] = prevlow;
					EP = currenthigh;
				}
				else
				{
					arg.RArray[LastReverse, 0] = prevhigh;
					EP = currentlow;
				}
				// FillTrail starts on the next bar, index 2 or later, so its i - 2 reads stay in
				// range.
				LastReverse++;
			}
			else
			{
				LastReverse = -1;
			}
		}
	}
}
