/*
 * Holds a mapping from WinCan field keys to layer field names, tagged with whether it serves
 * manholes, observations or sections, and persists it as XML. LoadFromXml and SaveToXml use the
 * same wincanmap/fieldmapping/datafield layout, where each datafield holds a wincan key and a map
 * value. HasAllRequiredFields checks the mapping against a catalog's required keys, and FixMapping
 * prunes entries a layer cannot satisfy and then rewrites the file at m_path.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.IO;
using System.Xml;
using System.Linq;

using TatukGIS.NDK;

namespace PeldeVex
{
	//Extends the dictionary of attribute fields and their mappings with
	//extra information that tells whether a mapping file is for
	//manholes, observations or sections
	public class WinCan_Mapping : Dictionary<string, string>
	{
		public static WinCan_Mapping CreateNew(WinCanMappingType mappingType)
		{
			return new WinCan_Mapping() { m_WinCanMappingType = mappingType };
		}

		/// <summary>
		/// Copies path, type and every pair into a new instance, so later edits to either one leave
		/// the other unchanged.
		/// </summary>
		public WinCan_Mapping Copy()
		{
			var copy = new WinCan_Mapping() { m_path = this.m_path, m_WinCanMappingType = this.m_WinCanMappingType };

			foreach (var item in this) copy.Add(item.Key, item.Value);

			return copy;
		}

		public void LoadFromXml(string filename)
		{
			this.Clear();
			string value;
			string field;
			string appliedMappingTypeString;

			FileStream stream = new FileStream(
				filename, FileMode.OpenOrCreate, FileAccess.Read, FileShare.Read);
			XmlReader reader = XmlReader.Create(stream);
			if (reader.ReadToFollowing("wincanmap") && reader.ReadToFollowing("fieldmapping"))
			{
				appliedMappingTypeString = reader.GetAttribute("WinCanMappingType");
				if (appliedMappingTypeString != null)
				{
					// The parse ignores case, so "Manholes" and "manholes" both match; text that
					// is neither a member name nor a number makes Enum.Parse throw.
					m_WinCanMappingType = (WinCanMappingType) Enum.Parse(typeof(WinCanMappingType), appliedMappingTypeString, true);
				}
				else
				{
					m_WinCanMappingType = WinCanMappingType.sections;
				}

				while (reader.ReadToFollowing("datafield"))
				{
					// Each datafield yields the text after its wincan element as key and the text
					// after its map element as value; a repeated key makes Add throw.
					reader.ReadToFollowing("wincan");
					reader.Read();
					field = reader.Value;
					reader.ReadToFollowing("map");
					reader.Read();
					value = reader.Value;
					Add(field, value);
				}
			}
			reader.Close();
			stream.Close();
		}

		public void SaveToXml(string filename)
		{
			using (XmlWriter writer = XmlWriter.Create(filename))
			{
				writer.WriteStartElement("wincanmap");
				writer.WriteStartElement("fieldmapping");
				writer.WriteAttributeString("WinCanMappingType", m_WinCanMappingType.ToString());

				foreach (string key in this.Keys)
				{
					writer.WriteStartElement("datafield");
					writer.WriteElementString("wincan", key);
					writer.WriteElementString("map", this[key]);
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
				writer.Flush();
				writer.Close();
			}
		}

		/// <summary>
		/// Collects the Required keys from the catalog section named after this mapping's type and
		/// returns true only when every one is a key here; with no required keys the result is
		/// true.
		/// </summary>
		public bool HasAllRequiredFields(WinCan_FieldCatalog p_catalog)
		{
			var values = new ArrayList();

			switch (this.m_WinCanMappingType)
			{
				case WinCanMappingType.manholes:
					foreach (var field in p_catalog[WinCanMappingType.manholes.ToString()])
					{
						if (field.Required)
							values.Add(field.Key);
					}
					break;

				case WinCanMappingType.observations:
					foreach (var field in p_catalog[WinCanMappingType.observations.ToString()])
					{
						if (field.Required)
							values.Add(field.Key);
					}
					break;

				case WinCanMappingType.sections:
					foreach (var field in p_catalog[WinCanMappingType.sections.ToString()])
					{
						if (field.Required)
							values.Add(field.Key);
					}
					break;
			}

			return values.Cast<string>().All(ContainsKey);
		}

		/// <summary>
		/// An entry survives if its value names a field of the layer, or if the value is listed in
		/// m_specialFields (GIS_LENGTH) and its key exists in any catalog section. Keys are
		/// gathered first because removing while enumerating the dictionary would throw; the file
		/// at m_path is rewritten only when something was removed.
		/// </summary>
		public void FixMapping(TGIS_LayerAbstract layer, WinCan_FieldCatalog catalog)
		{
			var keysToRemove = new ArrayList();

			foreach (var kvp in this)
			{
				if (!(LayerHasField(layer, kvp.Value) || (m_specialFields.Contains(kvp.Value) && CheckCatalog(catalog, kvp.Key))))
					keysToRemove.Add(kvp.Key);
			}

			if (keysToRemove.Count == 0)
			{
				return;
			}

			foreach (var key in keysToRemove)
				this.Remove(key.ToString());

			this.SaveToXml(m_path);
		}

		private bool CheckCatalog(WinCan_FieldCatalog catalog, string key)
		{
			return Enum.GetValues(typeof(WinCanMappingType))
							.Cast<WinCanMappingType>()
							.Select(currentMappingType => 
								{
									if(catalog.ContainsKey(currentMappingType.ToString()))
									{
										return catalog[currentMappingType.ToString()].Any(x => x.Key == key);
									}
									return false;
								})
							.Any(result => result);
		}

		/// <summary>
		/// Compares against each field's NewName; a layer that is not a TGIS_LayerVector makes the
		/// cast throw.
		/// </summary>
		private bool LayerHasField(TGIS_LayerAbstract layer, string fieldName)
		{
			for (int i = 0; i < ((TGIS_LayerVector) layer).Fields.Count; i++)
			{
				if (fieldName == ((TGIS_LayerVector) layer).FieldInfo(i).NewName)
					return true;
			}
			return false;
		}

		public string m_path = "unknown";
		public WinCanMappingType m_WinCanMappingType;

		internal static readonly string[] m_specialFields = new string[] { "GIS_LENGTH" };
	}

}
