/*
 * Log reader parameters plus an optional filter, which is carried after the base fields behind a
 * presence flag.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
	// class used for generic text log reading
	//
	public class TextLogReaderParams : BaseLogReaderParams
	{
		public FilterModel FilterModel;

    #region public constructors

    public TextLogReaderParams()
      : base()
    {
    }

    public TextLogReaderParams(
      LogReaderStates state,
      LogViewerPageTypes type, 
      int moveToPage, 
      int daysPerPage, 
      bool? autoAdvance,
      FilterModel filterModel, 
      DateTime? startDate = null) 
        : base(state, type, moveToPage, daysPerPage, autoAdvance, startDate)    
		{
			// A null filter is allowed and is written as just a false flag.
			this.FilterModel = filterModel;
		}

		public TextLogReaderParams(BinaryReader br) 
      : base(br)
		{
		}

    #endregion


    #region Serialization Implementations

    // De-serializes this object from a binary reader
    public override void SerializeIn(BinaryReader br)
    {
      base.SerializeIn(br);

      // A false flag means no filter bytes follow, and FilterModel is left unset.
      var filterModelExist = br.ReadBoolean();

      if (filterModelExist == true)
      {
        this.FilterModel = new FilterModel(br);
      }
    }

    // Serializes this object to a binary writer
    public override void SerializeOut(BinaryWriter bw)
    {
      base.SerializeOut(bw);

      // The boolean must come before the filter so SerializeIn knows whether to read one.
      if (this.FilterModel == null)
      {
        bw.Write(false);
      }
      else
      {
        bw.Write(true);

        this.FilterModel.SerializeOut(bw);
      }
    }

    #endregion
  }
}
