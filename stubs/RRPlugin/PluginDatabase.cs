// Stand-in for the RR plug-in's PluginDatabase, the game's plug-in settings: every service is
// switched on but holds no account keys or ad settings, and every product key has a definition.
// A product's store key is the first name its enum declares for its value, so two names for one
// product give one key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace RRPlugin
{
	public class ProductDefinition
	{
		public string ProductKey;

		public ProductDefinition(string aProductKey)
		{
			ProductKey = aProductKey;
		}
	}

	public class PluginDatabase
	{
		public class TwitterKeys
		{
			public string ConsumerKey = string.Empty;
			public string ConsumerSecret = string.Empty;
		}

		private static PluginDatabase s_instance;

		public bool FacebookEnabled = true;
		public bool TwitterEnabled = true;
		public bool MailEnabled = true;
		public TwitterKeys Twitter = new TwitterKeys();
		public string UnityCrashPUID = string.Empty;
		public string MediationURL = string.Empty;
		public Hashtable AdMobDataHashtable = new Hashtable();
		public Hashtable FyberDataHashtable = new Hashtable();
		public Hashtable MoPubDataHashtable = new Hashtable();
		public Hashtable AmazonDataHashtable = new Hashtable();

		private Dictionary<Enum, ProductDefinition> m_products = new Dictionary<Enum, ProductDefinition>();

		public static PluginDatabase Instance
		{
			get
			{
				if (s_instance == null)
					s_instance = new PluginDatabase();
				return s_instance;
			}
		}

		public ProductDefinition GetProductDefinition(Enum aProductKey)
		{
			ProductDefinition definition;
			if (!m_products.TryGetValue(aProductKey, out definition))
			{
				definition = new ProductDefinition(FirstName(aProductKey));
				m_products[aProductKey] = definition;
			}
			return definition;
		}

		private static string FirstName(Enum aValue)
		{
			long value = Convert.ToInt64(aValue);
			foreach (FieldInfo f in aValue.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
				if (Convert.ToInt64(f.GetValue(null)) == value)
					return f.Name;
			return value.ToString();
		}
	}
}
