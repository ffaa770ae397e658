using System.Xml;
using UnityEngine;
using GalleNo.FoodTruck;

namespace GalleNo
{
	/// <summary>
	/// Shared helpers: stepping toward a value, PlayerPrefs wrappers, the XML helpers of
	/// BMUserCareer and the price text of the shop cards.
	/// </summary>
	public static class QuamelixUtility
	{
		public static float Lerp(float from, float to, float step)
		{
			return BMApplicationData.Lerp(from, to, step);
		}

		public static void SetFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}

		public static float GetFloat(string key)
		{
			return PlayerPrefs.GetFloat(key);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return PlayerPrefs.GetFloat(key, defaultValue);
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		public static bool GetBool(string key, bool defaultValue)
		{
			return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
		}

		public static XmlDocument GetDocument(string resourceName)
		{
			return BMUserCareer.GetDocument(resourceName);
		}

		public static XmlNode GetNextNodeByName(XmlNode node, string name, ref int index)
		{
			return BMUserCareer.GetNextNodeByName(node, name, ref index);
		}

		public static float GetAttributeValue(XmlNode node, string name)
		{
			return BMUserCareer.GetAttributeValue(node, name);
		}

		/// <summary>
		/// The attribute's text, or "" when the node has no attribute of that name.
		/// </summary>
		public static string GetAttributeValueString(XmlNode node, string name)
		{
			int count = node.Attributes.Count;
			for (int i = 0; i < count; i++) {
				if (node.Attributes[i].Name.Equals(name))
					return node.Attributes[i].Value;
			}
			return "";
		}

		/// <summary>
		/// A price as whole coins, such as "150".
		/// </summary>
		public static string ToCoins(float value)
		{
			return Mathf.RoundToInt(value).ToString();
		}
	}
}
