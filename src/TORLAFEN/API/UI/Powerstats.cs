/*
 * Maps a Powerstats response holding three low/high ranges into PowerstatsResult, which the shared
 * Autochartist helper deserializes.
 */
using System.Xml.Serialization;

namespace TORLAFEN.API.UI
{
    [XmlRoot("AutochartistAPI")]
    public class Powerstats : Autochartist<PowerstatsResult>
	{
	}
    public class PowerstatsResult : PartialComparable<PowerstatsResult>
    {
        /// <summary>
        /// With no XmlElement attribute, XmlSerializer uses the field names as element names,
        /// matched case-sensitively.
        /// </summary>
        public PowerstatsMovement Priceangeforecast;

        public PowerstatsMovement Movementperhour;

        public PowerstatsMovement Movementperday;
    }
    public struct PowerstatsMovement
    {
        [XmlElement("low")]
        public double Low { get; set; }
        [XmlElement("high")]
        public double High { get; set; }
    }
}
