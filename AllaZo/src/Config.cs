/*
 * Holds fixed values used by the reader and writer; ChannelGps picks the GPS packet size when a
 * data file header is read, and ConvertDateToLong adds OffsetDate to its day count.
 */
using System;
using System.Globalization;

namespace AllaZo
{
  /// <summary>
  /// Summary description for Config.
  /// </summary>
  public struct Config
  {

    public const string DataExtension = "dat";
    public const string DescriptionExtension = "dsc";
    public const string ConfigExtension = "cfg";
    public const long DescriptionSize = 100;
    public const int NbChannelMax = 25;
    public const double OffsetDate = 25569.0;
	public const int MaxLongEnTete = 128;
	public const int MaxLongData = 34;
	public const int MaxLongDataGps = 24;
	public const int ChannelGps = 24;
	/// <summary>
	/// Returns the day span between the two start dates, both built in the Julian calendar.
	/// </summary>
	public static double OffsetDate2()
	{
		DateTime dtStart = new DateTime(1900, 1,1,0,0,0,new JulianCalendar());
		DateTime dtEnd = new DateTime(1970,1,1,0,0,0,new JulianCalendar());

		return (dtEnd-dtStart).TotalDays;
	}
  }

}
