/*
 * C# script filter type for text logs. When created for a parent filter, its script starts from
 * the text log template; the read and copy constructors take the script from the base class.
 */
using System;
using System.IO;

namespace ServerManagerLibrary
{
    [Serializable()]
    public class TextLogCSharpFilterModel : BaseCSharpFilterModel
    {
        public TextLogCSharpFilterModel() : base()
        {
        }

        public TextLogCSharpFilterModel(FilterModel parent) : base(parent)
        {
            script = CSharpScriptResources.CSHARP_TEXT_LOG_SCRIPT;
        }


        public TextLogCSharpFilterModel(FilterModel parent, BinaryReader br) : base(parent, br)
        {
        }

        public TextLogCSharpFilterModel(FilterModel parent, TextLogCSharpFilterModel model) : base(parent, model)
        {
        }


        public override string GenerateNameFromValues()
        {
            return Resources.NEW_TEXT_LOG_CSHARP_FILTER;
        }
    }
}
