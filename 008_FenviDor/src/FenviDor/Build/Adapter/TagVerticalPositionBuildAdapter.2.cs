using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.Tag;

namespace FenviDor.Build.Adapter
{
    /// <summary>
    /// Class TagVerticalPositionBuildAdapter.
    /// </summary>
    public class TagVerticalPositionBuildAdapter : Hmi.Components.Parts.SwitchPart.ITagVerticalPositionModel
	{
		/// <summary>
		/// The tag status language
		/// </summary>
		private readonly TagStatusLanguageData _tagStatusLanguageData;
		/// <summary>
		/// Gets the type of the tag vertical alignment.
		/// </summary>
		/// <value>The type of the tag vertical alignment.</value>
		/// <inheritdoc />
		public Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType TagVerticalAlignmentType
		{
			get
			{
				// Any alignment other than Top or Bottom, such as Stretch, reads as Center.
				switch (TagStatusLanguage.VerticalAlignment)
				{
					case VerticalAlignment.Top:
						return Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Top;
					case VerticalAlignment.Bottom:
						return Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Bottom;
					default:
						return Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Center;
				}
			}
			set
			{
				switch (value)
				{
					case Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Top:
						TagStatusLanguage.VerticalAlignment = VerticalAlignment.Top;
						break;
					// Case order does not affect matching; every value except Top and Bottom is
					// stored as Center.
					default:
						TagStatusLanguage.VerticalAlignment = VerticalAlignment.Center;
						break;
					case Hmi.Components.Parts.SwitchPart.TagVerticalAlignmentType.Bottom:
						TagStatusLanguage.VerticalAlignment = VerticalAlignment.Bottom;
						break;
				}
			}
		}

		/// <summary>
		/// Gets the margin.
		/// </summary>
		/// <value>The margin.</value>
		/// <inheritdoc />
		public double Margin
		{
			get
			{
				// A centred text reports 0 even if Top or Bottom still hold a stored value.
				switch (TagStatusLanguage.VerticalAlignment)
				{
					case VerticalAlignment.Top:
						return TagStatusLanguage.Margin.Top;
					case VerticalAlignment.Bottom:
						return TagStatusLanguage.Margin.Bottom;
					default:
						return 0;
				}
			}
			set
			{
				// Which edge takes the offset depends on the alignment already stored, so set
				// TagVerticalAlignmentType before Margin. Setting 5 while Top gives Top 5 and
				// Bottom 0; the unused edge is always cleared.
				switch (TagStatusLanguage.VerticalAlignment)
				{
					case VerticalAlignment.Top:
						TagStatusLanguage.Margin.Top = value;
						TagStatusLanguage.Margin.Bottom = 0;
						break;
					case VerticalAlignment.Bottom:
						TagStatusLanguage.Margin.Top = 0;
						TagStatusLanguage.Margin.Bottom = value;
						break;
					default:
						TagStatusLanguage.Margin.Top = 0;
						TagStatusLanguage.Margin.Bottom = 0;
						break;
				}
			}
		}
		/// <summary>
		/// <see cref="FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusLanguageData"/>
		/// </summary>
		public TagStatusLanguageData TagStatusLanguage
		{
			get { return _tagStatusLanguageData; }
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="TagVerticalPositionBuildAdapter" /> class.
		/// </summary>
		/// <param name="tagStatusLanguageData">The tag status language data.</param>
		/// <exception cref="System.ArgumentNullException">tagStatusLanguageData</exception>
		public TagVerticalPositionBuildAdapter([NotNull] TagStatusLanguageData tagStatusLanguageData)
		{
			// Every member reads or writes this data, so it cannot be null.
			if (tagStatusLanguageData == null)
			{
				throw new ArgumentNullException(nameof(tagStatusLanguageData));
			}
			_tagStatusLanguageData = tagStatusLanguageData;
		}
	}
}
