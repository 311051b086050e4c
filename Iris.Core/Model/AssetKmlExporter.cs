/*
 * Writes assets as KML map placemarks into a temporary file and returns that file's path. Export
 * opens one XmlWriter and passes it through three steps. WriteKmlStart opens the kml and Document
 * elements and defines a style map with normal and highlight icon styles. WriteKml adds a
 * Placemark for each asset that has a usable location. WriteKmlEnd closes the two elements opened
 * at the start, so the start and end calls must stay paired around the asset loop. The file is not
 * deleted here.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Iris.Core.Model
{
    /// <summary>
    /// Exports KML files based on a collection of assets and their locations.
    /// </summary>
    public class AssetKmlExporter<TAsset> where TAsset : Asset
    {
        public string Export(IEnumerable<TAsset> assets, Func<TAsset, string> getKmlPlacemarkDescription)
        {
            // Path.GetTempFileName creates an empty file on disk, which XmlWriter.Create then
            // overwrites.
            var file = Path.GetTempFileName();
            var settings = new XmlWriterSettings
            {
                Indent = true,
                IndentChars = "  "
            };
            // Disposing the writer flushes and closes the file before its path is returned, so the
            // caller can read a complete document.
            using (var writer = XmlWriter.Create(file, settings))
            {
                WriteKmlStart(writer);
                // Assets without coordinates are skipped, so an empty sequence still produces a
                // valid KML file that holds only the styles.
                foreach (var asset in assets)
                    WriteKml(writer, asset, getKmlPlacemarkDescription);
                WriteKmlEnd(writer);
            }

            return file;
        }

        private static void WriteKmlStart(XmlWriter writer)
        {
            writer.WriteStartElement("kml", "http://www.opengis.net/kml/2.2");
            writer.WriteStartElement("Document");

            writer.WriteStartElement("StyleMap");
            // Each placemark's styleUrl "#style-map" points to this id.
            writer.WriteAttributeString("id", "style-map");
            WriteKmlStyleMapPair(writer, "normal", "#style-normal");
            WriteKmlStyleMapPair(writer, "highlight", "#style-highlight");
            writer.WriteEndElement();

            // A highlighted icon is drawn at scale 1.3 against 1.1 for a normal one. Invariant
            // culture at the scale element keeps "1.1" written with a dot in every locale.
            WriteKmlStyle(writer, "style-normal", 1.1);
            WriteKmlStyle(writer, "style-highlight", 1.3);
        }
        private static void WriteKmlStyleMapPair(XmlWriter writer, string key, string styleUrl)
        {
            writer.WriteStartElement("Pair");
            writer.WriteElementString("key", key);
            writer.WriteElementString("styleUrl", styleUrl);
            writer.WriteEndElement();
        }
        private static void WriteKmlStyle(XmlWriter writer, string id, double scale)
        {
            writer.WriteStartElement("Style");
            writer.WriteAttributeString("id", id);
            writer.WriteStartElement("IconStyle");
            writer.WriteElementString("scale", scale.ToString(CultureInfo.InvariantCulture));
            writer.WriteStartElement("Icon");
            writer.WriteElementString("href", "http://maps.google.com/mapfiles/kml/paddle/red-circle.png");
            writer.WriteEndElement();
            writer.WriteStartElement("hotSpot");
            writer.WriteAttributeString("x", "32");
            writer.WriteAttributeString("y", "1");
            writer.WriteAttributeString("xunits", "pixels");
            writer.WriteAttributeString("yunits", "pixels");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteStartElement("ListStyle");
            writer.WriteStartElement("ItemIcon");
            writer.WriteElementString("href", "http://maps.google.com/mapfiles/kml/paddle/red-circle-lv.png");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        private void WriteKml(XmlWriter writer, TAsset asset, Func<TAsset, string> getKmlPlacemarkDescription)
        {
            Location presentLocation;
            // Uses the present location first and falls back to the home location. If neither has
            // coordinates, the method returns before writing anything.
            if (asset.PresentLocation != null && asset.PresentLocation.HasCoordinates)
                presentLocation = asset.PresentLocation;
            else if (asset.HomeLocation != null && asset.HomeLocation.HasCoordinates)
                presentLocation = asset.HomeLocation;
            else
                return;

            writer.WriteStartElement("Placemark");
            writer.WriteElementString("name", asset.Name);

            writer.WriteStartElement("description");
            // CDATA lets the description contain markup without escaping. The delegate runs once
            // for each placemark written.
            writer.WriteCData(getKmlPlacemarkDescription(asset));
            writer.WriteEndElement();

            writer.WriteElementString("styleUrl", "#style-map");

            if (presentLocation.HasAddress)
                writer.WriteElementString("address", $"{presentLocation.Address}, {presentLocation.City}, {presentLocation.StateOrProvince} {presentLocation.PostalCode}");

            // A location with coordinates but no latitude and longitude gets a placemark with no
            // Point.
            if (presentLocation.HasLatLong)
            {
                writer.WriteStartElement("Point");
                // KML orders the values as longitude, latitude, altitude. For latitude 45.5 and
                // longitude -122.6, this writes "-122.6,45.5,0".
                writer.WriteElementString("coordinates", string.Format(CultureInfo.InvariantCulture, "{0},{1},0", presentLocation.Longitude, presentLocation.Latitude));
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        private static void WriteKmlEnd(XmlWriter writer)
        {
            // Closes Document, then kml, matching the order in which WriteKmlStart opened them.
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
