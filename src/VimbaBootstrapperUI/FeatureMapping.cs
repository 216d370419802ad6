/*
 * Holds the feature mapping read by XmlSerializer. The root lists packages, features and levels,
 * and each level names a default FeatureState per feature through its entries. Lookups find a
 * package or feature by exact name, and GetDefaultFeatureState goes from a level to its entry,
 * falling back to FeatureState.Unknown. The Trace methods write the whole tree to a Logger, each
 * nesting step indented by two more spaces.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;


namespace VimbaBootstrapperUI
{
    [XmlRoot("FeatureMapping")]
    public class FeatureMapping
    {
        public FeatureMapping()
        {
        }

        /// <summary>
        /// XmlElement on an array means each Package element sits directly under the root,
        /// repeated, with no wrapping element; the same holds for Feature and Level.
        /// </summary>
        [XmlElement("Package")]
		public Package[] Packages { get; set; }

		[XmlElement("Feature")]
        public Feature[] Features { get; set; }

        [XmlElement("Level")]
        public Level[] Levels { get; set; }


		/// <summary>
		/// Linear search by exact, case-sensitive name; the first match is returned, and null when
		/// none matches.
		/// </summary>
		public Package GetPackage(string packageName)
		{
			foreach (Package package in this.Packages)
			{
				if (package.Name == packageName)
				{
					return package;
				}
			}
			return null;
		}

		public Feature GetFeature(string featureName)
		{
			foreach (Feature feature in this.Features)
			{
				if (feature.Name == featureName)
				{
					return feature;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns Unknown if Levels is absent, no level has levelName, or that level has no entry
		/// for featureName. Only the first level with a matching name is consulted.
		/// </summary>
		public FeatureState GetDefaultFeatureState(string levelName, string featureName)
		{
			FeatureState defaultState = FeatureState.Unknown;

			if (this.Levels != null)
			{
				foreach (FeatureMapping.Level level in this.Levels)
				{
					if (level.Name == levelName)
					{
						defaultState = level.GetDefaultFeatureState(featureName);
						break;
					}
				}
			}

			return defaultState;
		}

		/// <summary>
		/// A missing section is logged as a warning instead of being walked.
		/// </summary>
		public void Trace(Logger logger, string indentString)
		{
			if (this.Packages == null)
			{
				logger.Log(String.Format("{0}Warning: no packages found in feature mapping!", indentString));
			}
			else
			{
				foreach (Package package in Packages)
				{
					package.Trace(logger, indentString);
				}
			}

			if (this.Features == null)
			{
				logger.Log(String.Format("{0}Warning: no features found in feature mapping!", indentString));
			}
			else
			{
				foreach (Feature feature in this.Features)
				{
					feature.Trace(logger, indentString);
				}
			}

            if (this.Levels == null)
            {
                logger.Log(String.Format("{0}Warning: no levels found in feature mapping!", indentString));
            }
            else
            {
                foreach (Level level in this.Levels)
                {
                    level.Trace(logger, indentString);
                }
            }
        }


        public class Package
        {
			/// <summary>
			/// These defaults stay in effect when the Suffix32Bit or Suffix64Bit attribute is
			/// absent, since the serializer sets properties only for attributes it finds.
			/// </summary>
			private string m_suffix32Bit = "_32";
			private string m_suffix64Bit = "_64";

			public Package()
			{
				// Prerequisite stays false when the attribute is missing.
				this.IsPrerequisite = false;
            }

			[XmlAttribute("Name")]
			public string Name { get; set; }

			[XmlAttribute("Title")]
			public string Title { get; set; }

			[XmlAttribute("Description")]
			public string Description { get; set; }

			[XmlAttribute("Prerequisite")] 
			public bool IsPrerequisite { get; set; }

			[XmlAttribute("Suffix32Bit")]
			public string Suffix32Bit
			{
				get { return m_suffix32Bit; }
				set { m_suffix32Bit = value; }
			}

			[XmlAttribute("Suffix64Bit")]
			public string Suffix64Bit
			{
				get { return m_suffix64Bit; }
				set { m_suffix64Bit = value; }
			}

			/// <summary>
			/// Appends the platform suffix: with the default suffixes, a package named Driver
			/// becomes Driver_64 on a 64-bit platform and Driver_32 otherwise.
			/// </summary>
			public string GetPlatformPackageName(bool is64BitPlatform)
			{
				if (is64BitPlatform)
				{
					return this.Name + this.Suffix64Bit;
				}
				else
				{
					return this.Name + this.Suffix32Bit;
				}
			}

			public override string ToString()
			{
				return this.Name;
			}

			public void Trace(Logger logger, string indentString)
			{
				logger.Log(String.Format("{0}Package '{1}':", indentString, this.Name));

				string indentString2 = indentString + "  ";
				logger.Log(String.Format("{0}Title         : {1}", indentString2, this.Title));
				logger.Log(String.Format("{0}Description   : {1}", indentString2, this.Description));
				logger.Log(String.Format("{0}IsPrerequisite: {1}", indentString2, this.IsPrerequisite));
				logger.Log(String.Format("{0}Suffix32Bit   : {1}", indentString2, this.Suffix32Bit));
				logger.Log(String.Format("{0}Suffix64Bit   : {1}", indentString2, this.Suffix64Bit));
			}
		}


		public class Feature
		{
            public Feature()
            {
				// Hidden and Mandatory stay false when their attributes are missing.
				this.IsHidden = false;
				this.IsMandatory = false;
            }

			[XmlAttribute("Name")]
			public string Name { get; set; }

			[XmlAttribute("Title")]
			public string Title { get; set; }

			[XmlAttribute("Description")]
			public string Description { get; set; }

			[XmlAttribute("Hidden")]
			public bool IsHidden { get; set; }

			[XmlAttribute("Mandatory")]
			public bool IsMandatory { get; set; }

			/// <summary>
			/// Each Requires child element adds one feature name; Trace checks the array for null
			/// before listing them.
			/// </summary>
			[XmlElement("Requires")]
			public string[] RequiredFeatures { get; set; }

			public override string ToString()
            {
				return this.Name;
            }

			public void Trace(Logger logger, string indentString)
			{
				logger.Log(String.Format("{0}Feature '{1}':", indentString, this.Name));

				string indentString2 = indentString + "  ";
				logger.Log(String.Format("{0}Title      : {1}", indentString2, this.Title));
				logger.Log(String.Format("{0}Description: {1}", indentString2, this.Description));
				logger.Log(String.Format("{0}Hidden     : {1}", indentString2, this.IsHidden));
				logger.Log(String.Format("{0}Mandatory  : {1}", indentString2, this.IsMandatory));
				if (this.RequiredFeatures != null)
				{
					foreach (string requiredFeature in this.RequiredFeatures)
                    {
						logger.Log(String.Format("{0}Requires   : {1}", indentString2, requiredFeature));
                    }
                }
			}
		}


		public class Level
		{
			public Level()
			{
			}

			[XmlAttribute("Name")]
			public string Name { get; set; }

			[XmlAttribute("Title")]
			public string Title { get; set; }

			[XmlAttribute("Description")]
			public string Description { get; set; }

			[XmlElement("Entry")]
			public LevelEntry[] Entries { get; set; }

			public override string ToString()
			{
				return this.Name;
			}

			/// <summary>
			/// Linear search over Entries: the first entry with that feature name wins, and Unknown
			/// is returned when there is none or Entries is null.
			/// </summary>
			public FeatureState GetDefaultFeatureState(string featureName)
			{
				FeatureState defaultState = FeatureState.Unknown;

				if (this.Entries != null)
				{
					foreach (FeatureMapping.LevelEntry entry in this.Entries)
					{
						if (entry.FeatureName == featureName)
						{
							defaultState = entry.DefaultState;
							break;
						}
					}
				}

				return defaultState;
			}

			public void Trace(Logger logger, string indentString)
			{
				logger.Log(String.Format("{0}Level '{1}':", indentString, this.Name));

				string indentString2 = indentString + "  ";
				if (this.Entries == null)
				{
					logger.Log(String.Format("{0}Warning: no entries found!", indentString2));
				}
				else
				{
					foreach (LevelEntry entry in this.Entries)
					{
						entry.Trace(logger, indentString2);
					}
				}
			}
		}


		public class LevelEntry
		{
			public LevelEntry()
			{
			}

			[XmlAttribute("Feature")]
			public string FeatureName { get; set; }

			/// <summary>
			/// The attribute text must be a FeatureState member name for the serializer to parse
			/// it.
			/// </summary>
			[XmlAttribute("DefaultState")]
			public FeatureState DefaultState { get; set; }

			public override string ToString()
            {
				return this.FeatureName;
            }

			public void Trace(Logger logger, string indentString)
			{
				string featureNameWithSingleQuotes = "'" + this.FeatureName + "'";
				// The quoted name is left-aligned in a 40-character column so the arrows and
				// states line up; for example, 'Core' is padded with 34 spaces.
				logger.Log(String.Format("{0}Feature {1,-40} -> {2}", indentString, featureNameWithSingleQuotes, this.DefaultState));
			}
		}
	}
}
