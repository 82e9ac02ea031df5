/*
 * Marks confirmed swing highs and lows from NinjaTrader's Swing indicator and turns some of them
 * into horizontal stop lines on the price chart. A swing high closing below a simple moving
 * average adds a short-coloured line, and a swing low closing above it adds a long-coloured line.
 * Each bar, every line that has not yet been crossed is redrawn out to the current bar. The
 * indicator can also draw a zigzag between alternating swing points, fill two swing plots and
 * track a sloped line from the highest high. All state lives in fields that OnBarUpdate carries
 * from bar to bar, so the order of the steps inside it matters.
 */
#region Using declarations
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using NinjaTrader.Cbi;
using NinjaTrader.Gui;
using NinjaTrader.Gui.Chart;
using NinjaTrader.NinjaScript.DrawingTools;
using NinjaTrader.Gui.Tools;
using NinjaTrader.Gui.NinjaScript;
using System.Linq;
using SharpDX.Direct2D1;
using SharpDX;
using Brushes = System.Windows.Media.Brushes;
using Brush = System.Windows.Media.Brush;
using Color = System.Windows.Media.Color;
using NinjaTrader.NinjaScript;
#endregion

//This namespace holds Indicators in this folder and is required. Do not change it.
namespace NinjaTrader.NinjaScript.Indicators.OBVIVAN
{
	/// <summary>
	/// indicator that marks swing highs and lows as stop levels and extends them until price runs through them.
	/// </summary>
	public class FenbeBex : Indicator
	{
	
	    #region Variables
		/// <summary>
		/// Holds every stop line ever created, in creation order. Entries stay in the list after
		/// they are crossed; the extension loop skips them through their SwingHit flag.
		/// </summary>
		private List<StopLossData> lStopLossList = new List<StopLossData>();
        private SimpleFont myFont = new SimpleFont("Arial", 10) { Size = 10f, Bold = true };
		/// <summary>
		/// Upper bound on the zigzag tag counter; once the counter passes it, it wraps to 0 and old
		/// "Line" tags are redrawn in place.
		/// </summary>
		private int						nMaxZigZagLines			= 100;
		/// <summary>
		/// Strength passed to Swing(nSwingSize), and also the look-back that locates the pivot bar.
		/// </summary>
		private int						nSwingSize				= 8;
		private Brush 					eLongBrushColor			= Brushes.Green;
		private Brush 					eShortBrushColor		= Brushes.Red;
		private int						nLineWidth				= 1;
		private bool					bShowPrice				= true;
		/// <summary>
		/// Tick distance between a swing price and its price label: above the price for highs,
		/// below it for lows.
		/// </summary>
		private int						nTicksBack				= 4;
		/// <summary>
		/// The swing plots default to transparent, so they carry values without showing on the
		/// chart until a colour is set.
		/// </summary>
		private Brush 					eSwingHighColor			= Brushes.Transparent;
		private int						nSwingHighLineWidth		= 2;
		private Brush 					eSwingLowColor			= Brushes.Transparent;
		private int						nSwingLowLineWidth		= 2;
		private Brush 					eTrendBuyColor			= Brushes.LimeGreen;
		private int						nTrendBuyLineWidth		= 2;
		private Brush 					eTrendSellColor			= Brushes.Tomato;
		private int						nTrendSellLineWidth		= 2;
		/// <summary>
		/// Period of the SMA that decides whether a swing becomes a stop line; it is read when the
		/// SMA is created at DataLoaded.
		/// </summary>
		private int						nTrendPeriod			= 120;
		private SMA						sma;
		private bool					bTrendUpChanged;
		private bool					bTrendDownChanged;

		/// <summary>
		/// Run lengths of stop lines on each side. A qualifying swing high adds one to the high
		/// count and zeroes the low count, and a qualifying low does the opposite.
		/// </summary>
		private int						nHighStopLossCount;
		private int						nLowStopLossCount;

		/// <summary>
		/// Line from the highest swing high to a later lower high: slope in price per day, plus the
		/// two points (x as OLE Automation dates) it passes through.
		/// </summary>
		private double					dMSlope;
		private double					dY2;
		private double					dY1;
		private double					dX2;
		private double					dX1;

		/// <summary>
		/// The same line for swing lows, running from the lowest low to a later higher low.
		/// </summary>
		private double					dMSlopeS;
		private double					dY2S;
		private double					dY1S;
		private double					dX2S;
		private double					dX1S;

		private bool					bBuySignal;
		private bool					bSellSignal;
		private DashStyleHelper			eSwingHighLineStyle;
		private double					dSwingHigh;
		private bool					bSwingHighFound;
		private DashStyleHelper			eSwingLowLineStyle;
		private double					dSwingLow;
		private bool					bSwingLowFound;
		private int						nSwingCurrentBar;
		private int						nRangeStartBar;
		private int						nRangeStartBarLow;
		private int						nLightning2Count;
		private DateTime				tLightningTime;
		private double					dLastLightningYCoord;
		private DateTime				x1;
		private DateTime				x2;
		private DateTime				dOriginalTime;
		private double					y1;
		private double					y2;
		private double					dOriginalYCoord;
		private int						nOriginalLightningCount;
		/// <summary>
		/// Count the swing highs (or lows) seen since the other side last fired; a value of 1 means
		/// the zigzag has just changed direction.
		/// </summary>
		private double					dHighCount;
		private double					dLowCount;
		private double					dLastSwingHigh;
		private double					dLastSwingLow;
		private double					dHigh0;
		private double					dHigh1;
		private double					dLow0;
		private double					dLow1;
		private bool					bLowUp;
		private bool					bHighUp;
		private int						nLineCount;
		private int						nUpCount;
		private int						nDownCount;
		private DashStyleHelper			eTrendBuyLineStyle;
		private DashStyleHelper			eTrendSellLineStyle;
		public bool						bDataLoaded;
		/// <summary>
		/// Anchors for the sloped lines: the extreme swing, the latest swing and the previous swing
		/// used in the comparisons, each with its pivot time.
		/// </summary>
		private double					dSwingHighestAnchor;
		private DateTime				dSwingHighestHighTime;
		private double					dSwingHighCurrentAnchor;
		private DateTime				dSwingCurrentAnchorTime;
		private double					dSwingLastHighAnchor;
		private int						nSwingHighCount;
		private double					dSwingLowestAnchor;
		private DateTime				dSwingLowestLowTime;
		private double					dSwingLowCurrentAnchor;
		private DateTime				dSwingLowCurrentAnchorTime;
		private double					dSwingLastLowAnchor;
		private int						nSwingLowCount;
		private double					CurrentValue;
		/// <summary>
		/// Tick offset used to place dSwingPointHigh and dSwingPointLow away from the swing price;
		/// it is set in the branch for non-first ticks.
		/// </summary>
		private double					dTicks;
		private double					dSwingPointHigh;
		private double					dSwingPointLow;
		private bool					bSwingLowActivated;
		private bool					bSwingHighActivated;
		private bool					bPlaySound;
		private bool					bShowLightning2;
		private bool					bDisplayStopCount;
	    #endregion

	    #region OnStateChange()
	    protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Description								= @"Enter the description for your new custom Indicator here.";
                Name									= "FenbeBex";
                Calculate								= Calculate.OnBarClose;
                IsOverlay								= true;
                DisplayInDataBox						= false;
                DrawOnPricePanel						= false;
                PaintPriceMarkers						= false;
                ScaleJustification						= NinjaTrader.Gui.Chart.ScaleJustification.Right;
                IsSuspendedWhileInactive				= true;
                ArePlotsConfigurable					= false;
                IsAutoScale								= false;
				// Plot 0 backs the SwingHigh series and plot 1 backs the SwingLow series; the
				// properties below read them through Values[0] and Values[1].
				AddPlot(new Stroke(Brushes.Blue, DashStyleHelper.Solid, 2), PlotStyle.Line, "SwingHigh");
				AddPlot(new Stroke(Brushes.Lavender, DashStyleHelper.Solid, 2), PlotStyle.Line, "SwingLow");
				string sLicense								= "ABC123SingleIndicator"; //Product Type
				string sProductOwner						= "ABC123Trader"; //User Name
				string sPaypalEmail							= "register@vendor.example"; //PayPal Account Email
				string sWebSiteLicense						= "https://vendor.example"; //Website URL
				VendorLicense(sProductOwner, sLicense, sWebSiteLicense, sPaypalEmail, null);
            }
            else if (State == State.Configure)
            {
                Name									= "";
                // Plot width, dash style and brush are copied from the fields at Configure, so
                // changes to those fields later on do not reach the plots.
                Plots[0].Width							= nSwingHighLineWidth;
                Plots[0].DashStyleHelper				= eSwingHighLineStyle;
                Plots[0].Brush							= eSwingHighColor;
                Plots[1].Width							= nSwingLowLineWidth;
                Plots[1].DashStyleHelper				= eSwingLowLineStyle;
                Plots[1].Brush							= eSwingLowColor;
            }
            else if (State == State.DataLoaded)
            {
				// Created at DataLoaded, after TrendPeriod has been applied, so the SMA uses the
				// configured period.
				sma = SMA(nTrendPeriod);
            }
        }
	    #endregion

	    #region OnBarUpdate()
	    protected override void OnBarUpdate()
        {
			if (IsFirstTickOfBar)
			{
				#region  - Initialization
				// Seeds every high and low anchor from the bar at which the first full look-back
				// exists. With nSwingSize 8 this is bar 10, and Time[9] reaches back to bar 1.
				if (CurrentBar == nSwingSize + 2)
				{
					dSwingHighestAnchor						= High[0];
					dSwingHighestHighTime					= Time[nSwingSize + 1];
					dSwingHighCurrentAnchor					= High[0];
					dSwingCurrentAnchorTime					= Time[nSwingSize + 1];
					dSwingLastHighAnchor					= High[0];
					
					dSwingLowestAnchor						= Low[0];
					dSwingLowestLowTime						= Time[nSwingSize + 1];
					dSwingLowCurrentAnchor					= Low[0];
					dSwingLowCurrentAnchorTime				= Time[nSwingSize + 1];
					dSwingLastLowAnchor						= Low[0];
				}
				#endregion

				#region  - PreEv
				if (IsFirstTickOfBar)
				{
					// The swing logic starts one bar after seeding, so with nSwingSize 8 the first
					// bar processed is 11.
					if (CurrentBar < nSwingSize + 3)
					{
						return;
					}

					// Projects both sloped lines to the current bar. Example: highest 100 at day
					// 45000.0 and lower high 98 at 45000.5 give a slope of -4 per day, so at
					// 45001.0 dY2 = -4 * 1 + 100 = 96.
					dY2										= dMSlope * (Time[0].ToOADate()-dX1) + dY1;
					dY2S									= dMSlopeS * (Time[0].ToOADate()-dX1S) + dY1S;
					
					#region Swings
					if (BarsInProgress == 0)
					{
						#region High
						// A change in the Swing value is handled over two bars. On the first bar
						// the else branch stores the new value and clears bSwingHighFound. On the
						// next bar the values are equal and the flag is false, so the new-pivot
						// block runs once. After that the flag is true and only the plot extension
						// runs.
						if (dSwingHigh == Swing(nSwingSize).SwingHigh[0])
						{
							//if New High
							if (!bSwingHighFound)
							{
								#region Below trend MA
								// Only swing highs that form while price closes below the trend
								// SMA become short stop lines.
								if (Close[0] < sma[0])
								{
									// Example: three swing highs below the SMA with no qualifying
									// low in between are labelled 1, 2 and 3. A qualifying low
									// sets this count back to 0.
									nHighStopLossCount++;
									nLowStopLossCount = 0;
									
									// The tag stored here must equal the tag of the Draw.Line
									// below. The extension loop redraws by this tag, and a
									// different tag would leave a second, stale line. The start
									// time is Time[nSwingSize + 1] because Swing confirms a pivot
									// nSwingSize bars after it forms, and it is taken a bar later.
									lStopLossList.Add(new StopLossData(Time[nSwingSize + 1], dSwingHigh, false, false, "LiquidLine"+CurrentBar.ToString(), nHighStopLossCount));
									
									// Drawn from the pivot bar to the current bar. The extension
									// loop later moves its right end forward under the same tag.
									Draw.Line(this, "LiquidLine"+CurrentBar.ToString(), false, Time[0], dSwingHigh, Time[nSwingSize + 1], dSwingHigh, eShortBrushColor, DashStyleHelper.Solid, nLineWidth);
									// The count label is placed at the current bar, not at the
									// pivot.
									if (bDisplayStopCount)
										Draw.Text(this, "LiquidText"+CurrentBar.ToString(), nHighStopLossCount.ToString(), 0, dSwingHigh, eShortBrushColor);
									Draw.Dot(this, "LiquidDot"+CurrentBar.ToString(), false, Time[nSwingSize + 1], dSwingHigh, eShortBrushColor);
								}
								#endregion

								bSwingHighActivated			= true;
								bSwingLowActivated			= false;
								dHigh0						= dSwingHigh;
								// Example: with dTicks 35 and TickSize 0.25, the point lies 8.75
								// below the swing high.
								dSwingPointHigh				= dHigh0 - dTicks * TickSize;
								dSwingCurrentAnchorTime		= Time[nSwingSize + 1];
								dSwingHighCurrentAnchor		= dSwingHigh;
								// Compares against the previous swing high. dHigh1 starts at 0, so
								// the first positive swing high counts as up.
								if (dHigh0 > dHigh1)
									bHighUp					= true;
								else
									bHighUp					= false;
								dHigh1						= dHigh0;
								nRangeStartBar				= nSwingCurrentBar;
								// The pivot bar lies nSwingSize+1 bars back, so the plot is
								// back-filled across the nSwingSize+2 bars from the pivot to the
								// current bar.
								for (int i = 0; i <= nSwingSize + 1; i++)
								{
									SwingHigh[i]			= dSwingHigh;
								}
								
								#region Display Price
								if (bShowPrice)
								{
									// Tagged with the bar number alone, so any other text drawn
									// with that same tag on this bar replaces this label.
									Draw.Text(this, CurrentBar.ToString(), dSwingHigh.ToString(), nSwingSize + 1, dSwingHigh + (nTicksBack * TickSize), Plots[0].Brush);
								}
								#endregion

								#region Lightning2 Lines
								if (bShowLightning2)
								{
									// Wraps the counter before drawing, so the tags in use run
									// from Line0 to Line{nMaxZigZagLines}. With the default 100
									// that is 101 tags.
									if (nLightning2Count > nMaxZigZagLines)
									{
										nLightning2Count		= 0;
									}
									dHighCount++;
									// First high after a low: draws a new zigzag leg from the last
									// zigzag point to this high and saves that start point and its
									// tag number.
									if (dHighCount == 1)
									{
										dLowCount				= 0;
										x1						= Time[0];
										x2						= tLightningTime;
										y1						= dSwingHigh;
										y2						= dLastLightningYCoord;
										dLastSwingHigh			= y1;
										dOriginalTime			= x2;
										dOriginalYCoord			= y2;
										nOriginalLightningCount	= nLightning2Count;
										if (bHighUp)
											Draw.Line(this, "Line" + nLightning2Count, false, x1, y1, x2, y2, eLongBrushColor, DashStyleHelper.Solid, nLineWidth);
										else
										{
											Draw.Line(this, "Line" + nLightning2Count, false, x1, y1, x2, y2, eShortBrushColor, DashStyleHelper.Solid, nLineWidth);
											nUpCount			= 0;
											nDownCount++;
										}
										nLightning2Count++;
										dLastLightningYCoord	= dSwingHigh;
										tLightningTime			= Time[0];
										dLastSwingHigh			= dSwingHigh;
									}
									else
									{
										// Another high with no low in between reuses the saved
										// start and tag, so the same leg is redrawn. It moves only
										// when the new high is above the last one; in either case
										// the counter ends at the saved tag plus one.
										x1						= Time[0];
										x2						= dOriginalTime;
										y1						= dSwingHigh;
										y2						= dOriginalYCoord;
										nLightning2Count		= nOriginalLightningCount;
										if (dSwingHigh > dLastSwingHigh)
										{
											if (bHighUp)
												Draw.Line(this, "Line" + nLightning2Count, false, x1, y1, x2, y2, eLongBrushColor, DashStyleHelper.Solid, nLineWidth);
											else
												Draw.Line(this, "Line" + nLightning2Count, false, x1, y1, x2, y2, eShortBrushColor, DashStyleHelper.Solid, nLineWidth);
											// Toggles between 0 and 1 when both the last high and
											// the last low were lower than the ones before, and
											// shows "1" above the bar on the toggles that set it
											// to 1.
											if (!bHighUp && !bLowUp)
											{
												if (nLineCount == 0)
												{
													nLineCount++;
												}
												else
													nLineCount = 0;
												if (nLineCount > 0)
													Draw.Text(this, CurrentBar.ToString(), nLineCount.ToString(), 0 , High[0] + 2 * TickSize);
											}
											nLightning2Count++;
											dLastLightningYCoord	= dSwingHigh;
											tLightningTime			= Time[0];
											dLastSwingHigh			= dSwingHigh;
										}
										else
											nLightning2Count++;
									}
								}
								#endregion

								#region PlaySound
								if (bPlaySound)
								{
									// Plays on every new swing high, whether or not the swing line
									// is shown.
									base.PlaySound(SellSoundFile); //SELL
								}
								#endregion

								#region Highest High
								// The current high is below the highest anchor. The slope is
								// recomputed only on the first lower high after a new highest, or
								// when the high is lower than the last one taken.
								if (dSwingHighestAnchor > dSwingHighCurrentAnchor)
								{
									if (dSwingHighCurrentAnchor < dSwingLastHighAnchor || nSwingHighCount == 0)
									{
										dSwingLastHighAnchor	= dSwingHighCurrentAnchor;
										dSwingCurrentAnchorTime	= Time[nSwingSize + 1];
										nSwingHighCount++;
										dY2					= dSwingHighCurrentAnchor;
										dY1					= dSwingHighestAnchor;
										dX2					= dSwingCurrentAnchorTime.ToOADate();
										dX1					= dSwingHighestHighTime.ToOADate();
										// Both x values are in days, so the slope is in price per
										// day and feeds the projection made at the top of later
										// bars.
										dMSlope					= (dY2-dY1)/(dX2-dX1);
									}
									else if (dSwingHighCurrentAnchor > dSwingLastHighAnchor)
									{
										// A lower high that still rises above the previous anchor
										// becomes the new highest anchor and restarts the count,
										// so the next lower high starts a fresh slope.
										dSwingHighestAnchor		= dSwingHighCurrentAnchor;
										nSwingHighCount			= 0;
										dSwingCurrentAnchorTime	= Time[nSwingSize + 1];
										dSwingHighestHighTime	= Time[nSwingSize + 1];
										dSwingLastHighAnchor	= dSwingHighCurrentAnchor;
									}
								}
								else if (dSwingHighestAnchor < dSwingHighCurrentAnchor)
								{
									// A high above the highest anchor replaces it, and no slope is
									// computed on this bar.
									dSwingHighestAnchor			= dSwingHighCurrentAnchor;
									nSwingHighCount				= 0;
									dSwingCurrentAnchorTime		= Time[nSwingSize + 1];
									dSwingHighestHighTime		= Time[nSwingSize + 1];
									dSwingLastHighAnchor		= dSwingHighCurrentAnchor;
								}
								#endregion
							}
							if (bSwingHighFound)
							{
								// nRangeStartBar is copied from nSwingCurrentBar when the pivot is
								// taken, so iAgo is how far that field has moved since then. When
								// it has not moved, only the current bar is written.
								int iAgo = nSwingCurrentBar - nRangeStartBar;
								for (int i = 0; i <= iAgo; i++)
								{
									SwingHigh[i]				= dSwingHigh;
								}
							}
							bSwingHighFound				= true;
						}
						else
						{
							// Stores the changed Swing value so that the next bar's equality test
							// marks it as new.
							dSwingHigh							= Swing(nSwingSize).SwingHigh[0];
							bSwingHighFound						= false;
						}
						#endregion

						#region Low
						// Mirrors the high side with the comparisons reversed. A low that closes
						// above the SMA becomes a long stop line, and a new low switches the
						// activation flags back.
						if (dSwingLow == Swing(nSwingSize).SwingLow[0])
						{
							//if New Low
							if (!bSwingLowFound)
							{
								bSwingHighActivated			= false;
								bSwingLowActivated			= true;
								dLow0						= dSwingLow;
								// Placed above the swing low, in the opposite direction to
								// dSwingPointHigh.
								dSwingPointLow				= dLow0 + (dTicks * TickSize);
								dSwingLowCurrentAnchor		= dSwingLow;
								dSwingLowCurrentAnchorTime	= Time[nSwingSize + 1];
								if (dLow0 > dLow1)
									bLowUp					= true;
								else
									bLowUp					= false;
								dLow1						= dLow0;
								nRangeStartBarLow			= nSwingCurrentBar;
								for (int i = 0; i <= nSwingSize + 1; i++)
								{
									SwingLow[i]				= dSwingLow;
								}

								#region Display Price
								if (bShowPrice)
								{
									Draw.Text(this, CurrentBar.ToString(), dSwingLow.ToString(), nSwingSize + 1, dSwingLow - (nTicksBack * TickSize), Plots[1].Brush);
								}
								#endregion

								#region Above trend MA
								if (Close[0] > sma[0])
								{
									nLowStopLossCount++;
									nHighStopLossCount = 0;
									
									// TrendUp true marks a line under price; the extension loop
									// ends it when a bar trades below it.
									lStopLossList.Add(new StopLossData(Time[nSwingSize + 1], dSwingLow, true, false, "LiquidLine"+CurrentBar.ToString(), nLowStopLossCount));

									Draw.Line(this, "LiquidLine"+CurrentBar.ToString(), false, Time[0], dSwingLow, Time[nSwingSize + 1], dSwingLow, eLongBrushColor, DashStyleHelper.Solid, nLineWidth);
									if (bDisplayStopCount)
										Draw.Text(this, "LiquidText"+CurrentBar.ToString(), nLowStopLossCount.ToString(), 0, dSwingLow, eLongBrushColor);
									Draw.Dot(this, "LiquidDot"+CurrentBar.ToString(), false, Time[nSwingSize + 1], dSwingLow, eLongBrushColor);
								}
								#endregion

								#region Lightning2 Lines
								if (bShowLightning2)
								{
									dLowCount++;
									if (dLowCount == 1)
									{
										dHighCount				= 0;
										x1						= Time[0];
										x2						= tLightningTime;
										y1						= dSwingLow;
										y2						= dLastLightningYCoord;
										dOriginalTime			= x2;
										dOriginalYCoord			= y2;
										nOriginalLightningCount	= nLightning2Count;
										// The reset here comes after the start tag number is
										// saved, unlike on the high side, where it comes before.
										if (nLightning2Count > nMaxZigZagLines)
										{
											nLightning2Count	= 0;
										}
										if (bLowUp)
										{
											Draw.Line(this, "Line" + nLightning2Count, false, x1, y1, x2, y2, eLongBrushColor, DashStyleHelper.Solid, nLineWidth);
											nDownCount			= 0;
											nUpCount++;
										}
										else
										{
											Draw.Line(this, "Line" + nLightning2Count, false, x1, y1, x2, y2, eShortBrushColor, DashStyleHelper.Solid, nLineWidth);
											nUpCount++;
										}
										// Toggles nLineCount when both the last high and the last
										// low were higher, but draws no label.
										if (bHighUp && bLowUp)
										{
											if (nLineCount == 0)
												nLineCount			= 1;
											else
												nLineCount			= 0;
										}
										nLightning2Count++;
										dLastLightningYCoord	= dSwingLow;
										tLightningTime			= Time[0];
										dLastSwingLow			= dSwingLow;
									}
									else
									{
										x1						= Time[0];
										x2						= dOriginalTime;
										y1						= dSwingLow;
										y2						= dOriginalYCoord;
										nLightning2Count		= nOriginalLightningCount;
										// Consecutive lows move the leg only when the new low is
										// below the last one.
										if (dSwingLow < dLastSwingLow)
										{
											if (bLowUp)
												Draw.Line(this, "Line" + nLightning2Count, false, x1, y1, x2, y2, eLongBrushColor, DashStyleHelper.Solid, nLineWidth);
											else
												Draw.Line(this, "Line" + nLightning2Count, false, x1, y1, x2, y2, eShortBrushColor, DashStyleHelper.Solid, nLineWidth);
											nLightning2Count++;
											dLastLightningYCoord	= dSwingLow;
											tLightningTime			= Time[0];
											dLastSwingLow			= dSwingLow;
										}
										else
											nLightning2Count++;
									}

									#region PlaySound
									if (bPlaySound)
									{
										// This sound sits inside the swing-line block, so it plays
										// only when ShowLightning2 is on.
										base.PlaySound(BuySoundFile); //BUY
									}
									#endregion
								}
								#endregion

								#region Lowest Low
								// Mirrors the highest-high tracking: a low above the lowest anchor
								// may start or refresh the upward slope, and a low below it
								// becomes the new lowest.
								if (dSwingLowestAnchor < dSwingLowCurrentAnchor)
								{
									if (dSwingLowCurrentAnchor > dSwingLastLowAnchor || nSwingLowCount == 0)
									{
										dSwingLastLowAnchor		= dSwingLowCurrentAnchor;
										dSwingLowCurrentAnchorTime	= Time[nSwingSize + 1];
										nSwingLowCount++;
										dY2S					= dSwingLowCurrentAnchor;
										dY1S					= dSwingLowestAnchor;
										dX2S					= dSwingLowCurrentAnchorTime.ToOADate();
										dX1S					= dSwingLowestLowTime.ToOADate();
										// Example: lowest 90 at day 45000.0 and higher low 92 at
										// 45000.5 give a slope of +4 per day.
										dMSlopeS					= (dY2S-dY1S)/(dX2S-dX1S);

									}
									else if (dSwingLowCurrentAnchor < dSwingLastLowAnchor)
									{
										dSwingLowestAnchor		= dSwingLowCurrentAnchor;
										nSwingLowCount			= 0;
										dSwingLowCurrentAnchorTime	= Time[nSwingSize + 1];
										dSwingLowestLowTime		= Time[nSwingSize + 1];
										dSwingLastLowAnchor		= dSwingLowCurrentAnchor;
									}
								}
								else if (dSwingLowestAnchor > dSwingLowCurrentAnchor)
								{
									dSwingLowestAnchor			= dSwingLowCurrentAnchor;
									nSwingLowCount				= 0;
									dSwingLowCurrentAnchorTime	= Time[nSwingSize + 1];
									dSwingLowestLowTime			= Time[nSwingSize + 1];
									dSwingLastLowAnchor			= dSwingLowCurrentAnchor;
								}
								#endregion

							}
							if (bSwingLowFound)
							{
								int iLowAgo = nSwingCurrentBar - nRangeStartBarLow;
								for (int i = 0; i <= iLowAgo; i++)
								{
									SwingLow[i]				= dSwingLow;
								}
							}
							bSwingLowFound				= true;
						}
						else
						{
							dSwingLow							= Swing(nSwingSize).SwingLow[0];
							bSwingLowFound						= false;
						}
						#endregion
					}
					#endregion
					// Extends each uncrossed stop line to the current bar. The bar that crosses a
					// line still redraws it, so the line ends on that bar and is skipped from then
					// on.
					for (int i2 = 0; i2 < lStopLossList.Count; i2++)
					{
						if (!lStopLossList[i2].SwingHit)
						{
							if (lStopLossList[i2].TrendUp)
							{
								// A long line is crossed when a bar trades below it; touching it
								// exactly does not count.
								if (Low[0] < lStopLossList[i2].SwingPrice)
									lStopLossList[i2].SwingHit = true;
								Draw.Line(this, lStopLossList[i2].TagName, false, Time[0], lStopLossList[i2].SwingPrice, lStopLossList[i2].SwingStartTime, lStopLossList[i2].SwingPrice, eLongBrushColor, DashStyleHelper.Solid, nLineWidth);
							}
							else
							{
								// A short line is crossed when a bar's high goes above it.
								if (High[0] > lStopLossList[i2].SwingPrice)
									lStopLossList[i2].SwingHit = true;
								Draw.Line(this, lStopLossList[i2].TagName, false, Time[0], lStopLossList[i2].SwingPrice, lStopLossList[i2].SwingStartTime, lStopLossList[i2].SwingPrice, eShortBrushColor, DashStyleHelper.Solid, nLineWidth);
							}
						}
					}
					return;
				}
				#endregion
			}
			else
			{
				#region  - CurEv
				#region Difference
                // Picks the tick offset from the size of CurrentValue: below 0.05 gives 35, below
                // 1.00 gives 75, and anything else gives 105. Example: 0.5 gives 75.
                if (Math.Abs(CurrentValue) < 0.05)
	                dTicks								= 35;
                else if (Math.Abs(CurrentValue) < 1.00)
                    dTicks								= 75;
                else
                    dTicks								= 105;
				#endregion
				#endregion
			}
        }
        #endregion

	    #region Properties

		#region Sounds
		/// <summary>
		/// Browsable(false) hides these settings from the property grid, so they keep their field
		/// defaults unless set in code or loaded from a saved workspace.
		/// </summary>
		[Display(ResourceType = typeof(Custom.Resource), Name = "Play Sound", GroupName = "Sounds", Order = 1)]
		[Browsable(false)]
		public bool PlaySound
		{
			get { return bPlaySound; }
			set { bPlaySound = value; }
		}
		[Display(Name="Buy Alert sound", Order=2, GroupName="Sounds")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter="Wav Files (*.wav)|*.wav")]
		[Browsable(false)]
		public string BuySoundFile { get; set; }

		[Display(Name="Sell Alert sound", Order=3, GroupName="Sounds")]
		[PropertyEditor("NinjaTrader.Gui.Tools.FilePathPicker", Filter="Wav Files (*.wav)|*.wav")]
		[Browsable(false)]
		public string SellSoundFile { get; set; }
		#endregion

	    #region SwingHigh
	    [Browsable(false)]
	    [XmlIgnore()]
	    public Series<double> SwingHigh
	    {
	        get
	        {
	            return Values[0];
	        }
	    }
		#endregion

		#region SwingLow
	    [Browsable(false)]
	    [XmlIgnore()]
	    public Series<double> SwingLow
	    {
	        get
	        {
	            return Values[1];
	        }
	    }
		#endregion

		#region TrendLine
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Swing Line", GroupName = "TrendLine", Order = 0)]
		[Browsable(false)]
		public bool ShowLightning2
		{
			get { return bShowLightning2; }
			set { bShowLightning2 = value; }
		}

		[Display(ResourceType = typeof(Custom.Resource), Name = "Max Lines Drawn", GroupName = "TrendLine", Order = 4)]
		[Browsable(false)]
		public int MaxZigZagLines
		{
			get { return nMaxZigZagLines; }
			// Setters here and below clamp to at least 1, so a value of 0 is stored as 1.
			set { nMaxZigZagLines = Math.Max(1, value); }
		}
		[Display(ResourceType = typeof(Custom.Resource), Name = "Display Stop Count", GroupName = "TrendLine", Order = 0)]
		public bool DisplayStopCount
		{
			get { return bDisplayStopCount; }
			set { bDisplayStopCount = value; }
		}
		#endregion

		#region Swing
		/// <summary>
		/// NinjaScriptProperty makes the swing strength a parameter of the indicator, so callers
		/// set it when they create the indicator.
		/// </summary>
		[NinjaScriptProperty]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Swing Size", GroupName = "Swing", Order = 2)]
		public int SwingSize
		{
			get { return nSwingSize; }
			set { nSwingSize = Math.Max(1, value); }
		}
		#endregion

		#region TrendLine
		/// <summary>
		/// Brushes are XmlIgnore; the string property below stores the brush in saved workspaces
		/// and restores it from them.
		/// </summary>
		[XmlIgnore]
		[Display(Name="Up Trend Line Color", Description="", GroupName="TrendLine", Order=1)]
		public Brush LongColor
		{ 
			get { return eLongBrushColor; }
			set { eLongBrushColor = value; }
		}
		[Browsable(false)]
		public string LongColorSerialize
		{
			get { return Serialize.BrushToString(eLongBrushColor); }
			set { eLongBrushColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Sets eShortBrushColor, which colours the stop lines above price and the zigzag legs that
		/// are not rising.
		/// </summary>
		[XmlIgnore]
		[Display(ResourceType = typeof(Custom.Resource), Name = "Down Trend Line Color", GroupName = "TrendLine", Order = 2)]
		public Brush UpTrendLightningColor
		{
			get { return eShortBrushColor; }
			set { eShortBrushColor = value; }
		}
		[Browsable(false)]
		public string pUpTrendLightningColorSerialize
		{
			get { return Serialize.BrushToString(eShortBrushColor); }
			set { eShortBrushColor = Serialize.StringToBrush(value); }
		}

		/// <summary>
		/// Shared width for stop lines and zigzag legs.
		/// </summary>
		[Display(ResourceType = typeof(Custom.Resource), Name = "Line Width", GroupName = "TrendLine", Order = 3)]
		public int LineWidth
		{
			get { return nLineWidth; }
			set { nLineWidth = Math.Max(1, value); }
		}
		#endregion

	    #region Price
		[Display(ResourceType = typeof(Custom.Resource), Name = "Show Price", GroupName = "Price", Order = 1)]
		[Browsable(false)]
		public bool ShowPrice
		{
			get { return bShowPrice; }
			set { bShowPrice = value; }
		}
		[Display(ResourceType = typeof(Custom.Resource), Name = "Price Offset in Ticks ", GroupName = "Price", Order = 5)]
		[Browsable(false)]
		public int TicksBack
		{
			get { return nTicksBack; }
			// Offset in ticks for the price labels, at least 1.
			set { nTicksBack = Math.Max(1, value); }
		}
		#endregion

		#region Swing High
		[XmlIgnore]
		[Browsable(false)]
		[Display(Name="Swing High Color", Description="", GroupName="Swing High", Order=1)]
		public Brush SwingHighColor
		{ 
			get { return eSwingHighColor; }
			set { eSwingHighColor = value; }
		}
		[Browsable(false)]
		public string eSwingHighColorSerialize
		{
			get { return Serialize.BrushToString(eSwingHighColor); }
			set { eSwingHighColor = Serialize.StringToBrush(value); }
		}
		[Display(ResourceType = typeof(Custom.Resource), Name = "Swing High Line Style", GroupName = "Swing High", Order = 2)]
		[Browsable(false)]
		public DashStyleHelper SwingHighLineStyle
		{
			get { return eSwingHighLineStyle; }
			set { eSwingHighLineStyle =  value; }
		}
		[Display(Name="Swing High Line Width", Order=3, GroupName="Swing High")]
		[Browsable(false)]
		public int SwingHighLineWidth
		{
			get { return nSwingHighLineWidth; }
			set { nSwingHighLineWidth = Math.Max(1, value); }
		}
		#endregion

		#region Swing Low
		[XmlIgnore]
		[Browsable(false)]
		[Display(Name="Swing Low Color", Description="", GroupName="Swing Low", Order=1)]
		public Brush SwingLowColor
		{ 
			get { return eSwingLowColor; }
			set { eSwingLowColor = value; }
		}
		[Browsable(false)]
		public string eSwingLowColorSerialize
		{
			get { return Serialize.BrushToString(eSwingLowColor); }
			set { eSwingLowColor = Serialize.StringToBrush(value); }
		}
		[Display(ResourceType = typeof(Custom.Resource), Name = "Swing Low Line Style", GroupName = "Swing Low", Order = 2)]
		[Browsable(false)]
		public DashStyleHelper SwingLowLineStyle
		{
			get { return eSwingLowLineStyle; }
			set { eSwingLowLineStyle =  value; }
		}
		[Display(Name="Swing Low Line Width", Order=3, GroupName="Swing Low")]
		[Browsable(false)]
		public int SwingLowLineWidth
		{
			get { return nSwingLowLineWidth; }
			set { nSwingLowLineWidth = Math.Max(1, value); }
		}
		#endregion

		#region Trend Buy
		[XmlIgnore]
		[Browsable(false)]
		[Display(Name="Trend Buy Color", Description="", GroupName="Trend Buy", Order=1)]
		public Brush TrendBuyColor
		{ 
			get { return eTrendBuyColor; }
			set { eTrendBuyColor = value; }
		}
		[Browsable(false)]
		public string eTrendBuyColorSerialize
		{
			get { return Serialize.BrushToString(eTrendBuyColor); }
			set { eTrendBuyColor = Serialize.StringToBrush(value); }
		}
		[Display(ResourceType = typeof(Custom.Resource), Name = "Trend Buy Line Style", GroupName = "Trend Buy", Order = 2)]
		[Browsable(false)]
		public DashStyleHelper TrendBuyLineStyle
		{
			get { return eTrendBuyLineStyle; }
			set { eTrendBuyLineStyle =  value; }
		}
		[Display(Name="Trend Buy Line Width", Order=3, GroupName="Trend Buy")]
		[Browsable(false)]
		public int TrendBuyLineWidth
		{
			get { return nTrendBuyLineWidth; }
			set { nTrendBuyLineWidth = Math.Max(1, value); }
		}
		#endregion

		#region Trend Sell
		[XmlIgnore]
		[Display(Name="Trend Sell Color", Description="", GroupName="Trend Sell", Order=1)]
		[Browsable(false)]
		public Brush TrendSellColor
		{ 
			get { return eTrendSellColor; }
			set { eTrendSellColor = value; }
		}
		[Browsable(false)]
		public string eTrendSellColorSerialize
		{
			get { return Serialize.BrushToString(eTrendSellColor); }
			set { eTrendSellColor = Serialize.StringToBrush(value); }
		}
		[Display(ResourceType = typeof(Custom.Resource), Name = "Trend Sell Line Style", GroupName = "Trend Sell", Order = 2)]
		[Browsable(false)]
		public DashStyleHelper TrendSellLineStyle
		{
			get { return eTrendSellLineStyle; }
			set { eTrendSellLineStyle =  value; }
		}
		[Display(Name="Trend Sell Line Width", Order=3, GroupName="Trend Sell")]
		[Browsable(false)]
		public int TrendSellLineWidth
		{
			get { return nTrendSellLineWidth; }
			set { nTrendSellLineWidth = Math.Max(1, value); }
		}
		#endregion

		#region Period
		/// <summary>
		/// Applied only when the SMA is built at DataLoaded; changing it later does not rebuild the
		/// average.
		/// </summary>
		[Display(Name="Trend Period", Order=3, GroupName="Period")]
		public int TrendPeriod
		{
			get { return nTrendPeriod; }
			set { nTrendPeriod = Math.Max(1, value); }
		}
		#endregion
        #endregion
		/// <summary>
		/// One stop line: its pivot time and price, its side (TrendUp), whether a bar has crossed
		/// it, the draw tag it is redrawn under, and its run count. The extension loop changes
		/// SwingHit in place.
		/// </summary>
		public class StopLossData
		{
		    public DateTime SwingStartTime;
            public double SwingPrice;
            public bool TrendUp;
            public bool SwingHit;
			public string TagName;
		    public int StopLossCount;
		    public double EndPrice;
		 
		    //constructor of this class 
		    public StopLossData(DateTime tSwingStartTime, double dSwingPrice, bool bTrendUp, bool bSwingHit, string sTagName, int nStopLossCount)
		    {
			    // EndPrice is not set by the constructor and keeps its default of 0.
			    SwingStartTime = tSwingStartTime;
			    SwingPrice = dSwingPrice;
			    TrendUp = bTrendUp;
				SwingHit = bSwingHit;
				TagName = sTagName;
				StopLossCount = nStopLossCount;
		    }
		}

	}
}
