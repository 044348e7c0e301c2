/*
 * Lets one or many entry-pattern models be edited as a single set. Each setter writes its value
 * into every model, and the Delimiter and DelimiterTypeId getters return the value the models
 * share, or null when they differ. Delimiter errors are reported to bound views through the
 * indexer and to callers through Validate, and both use the same per-model check. Only the
 * single-model constructor sets TestCommand.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace ServerManagerLibrary
{
	public class EntryPatternViewModel : BaseViewModel, System.ComponentModel.IDataErrorInfo
	{
		/// <summary>
		/// The single-model constructor wraps its model in a new list; the list constructor keeps
		/// the caller's list, so edits here reach those same model objects.
		/// </summary>
		private readonly List<EntryPatternModel> models;
		/// <summary>
		/// Builds a new array on each read, pairing each of the four delimiter types with its
		/// display text.
		/// </summary>
		public static PolymorphicType<DelimiterTypes>[] AvailableDelimiterTypes
		{
			get
			{
				return new PolymorphicType<DelimiterTypes>[]
				{
					new PolymorphicType<DelimiterTypes>(DelimiterTypes.StartsWith, Resources.DELIMITER_TYPE_STARTS_WITH),
					new PolymorphicType<DelimiterTypes>(DelimiterTypes.StartsWithDateTime, Resources.DELIMITER_TYPE_STARTS_WITH_DATE_TIME),
					new PolymorphicType<DelimiterTypes>(DelimiterTypes.EndsWith, Resources.DELIMITER_TYPE_ENDS_WITH),
					new PolymorphicType<DelimiterTypes>(DelimiterTypes.EndsWithNoCRLF, Resources.DELIMITER_TYPE_ENDS_WITH_NO_CRLF)
				};
			}
		}
		public ICommand TestCommand { get; private set; }

		#region Constructor
		public EntryPatternViewModel(EntryPatternModel model, ICommand testCommand)
		{
			this.models = new List<EntryPatternModel>() { model };
			this.TestCommand = testCommand;
			this.InitializationComplete();
		}
		public EntryPatternViewModel(List<EntryPatternModel> models)
		{
			this.models = models;
			this.InitializationComplete();
		}

		#endregion

		#region Properties and Member Variables

		/// <summary>
		/// Setter only; a null value changes no model but still raises both notifications, so a
		/// view can re-read the Delimiter error, which depends on DelimitLines.
		/// </summary>
		public Nullable<bool> DelimitLines
		{
			set
			{
				foreach (var model in models)
				{
					if (model.DelimitLines != value && value.HasValue)
					{
						model.DelimitLines = value.Value;
					}
				}
				this.OnPropertyChanged("DelimitLines");
				this.NotifyPropertyChanged("Delimiter");
			}
		}

		public Nullable<int> DelimiterTypeId
		{
			get
			{
				Nullable<int> result = null;
				// Example: two models of type StartsWith give that type's id; StartsWith and
				// EndsWith give null; an empty list also gives null.
				for (int i = 0; i < models.Count; i++)
				{
					if (i > 0 && (int?)models[i].DelimiterType != result) return null;
					result = (int?)models[i].DelimiterType;
				}
				return result;
			}
			set
			{
				foreach (var model in models)
				{
					// A null value is skipped, so a mixed selection left blank keeps each model's
					// own type.
					if (model.DelimiterType != (DelimiterTypes?)value && value.HasValue)
					{
						model.DelimiterType = (DelimiterTypes)value.Value;
					}
				}
				this.OnPropertyChanged("DelimiterTypeId");
				// Type id 3 gets a date-format default delimiter where a model's field is empty.
				foreach (var model in models)
					if (((int)model.DelimiterType == 3) && (model.Delimiter == null))
						model.Delimiter = "yyyy-MM-dd";
				// Raised again because the loop above may have filled in a default delimiter.
				this.OnPropertyChanged("Delimiter");
			}
		}

		public string Delimiter
		{
			get
			{
				string result = null;
				// Example: "a","a" gives "a"; "a","b" gives null, which cannot be told apart from
				// all models having a null delimiter.
				for (int i = 0; i < models.Count; i++)
				{
					if (i > 0 && models[i].Delimiter != result) return null;
					result = models[i].Delimiter;
				}
				return result;
			}
			set
			{
				foreach (var model in models)
				{
					// Unlike the bool setters, a null value is written too, clearing every model's
					// delimiter.
					if (model.Delimiter != value)
					{
						model.Delimiter = value;
					}
				}
				this.OnPropertyChanged("Delimiter");
			}
		}

		public Nullable<bool> MatchCase
		{
			set
			{
				foreach (var model in models)
				{
					// A null value leaves every model's flag as it is.
					if (model.MatchCase != value && value.HasValue)
					{
						model.MatchCase = value.Value;
					}
				}
				this.OnPropertyChanged("MatchCase");
			}
		}
		public Nullable<bool> UseRegEx
		{
			set
			{
				foreach (var model in models)
				{
					// A null value leaves every model's flag as it is.
					if (model.UseRegEx != value && value.HasValue)
					{
						model.UseRegEx = value.Value;
					}
				}
				this.OnPropertyChanged("UseRegEx");
			}
		}


		#endregion

		#region IDataErrorInfo Members

		/// <summary>
		/// Only the "Delimiter" column can report an error; a null result means no error.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				if (columnName == "Delimiter")
				{
					return ValidateDelimiter();
				}
				return null;
			}
		}

		#endregion

		#region Validation

		public override bool Validate()
		{
            foreach (var model in models)
            {
                // Fails when any model that delimits lines has an empty delimiter.
                if (model.DelimitLines && !IsDelimiterValid())
                    return false;
            }

			return true;
		}

		private string ValidateDelimiter()
		{
			if (!IsDelimiterValid())
			{
				return Resources.VALIDATION_ERROR_TEXT_LOG_ENTRY_DELIMITER;
			}
			return null;
		}

		private bool IsDelimiterValid()
		{
			foreach (var model in models)
            {
                // Checks each model's own delimiter, so models with different delimiters pass.
                if (model.DelimitLines && string.IsNullOrEmpty(model.Delimiter)) 
                    return false;
            }

			return true;
		}

		#endregion
	}
}
