using System;
using System.Collections.Generic;
using System.Linq;
using ServerManager.Forms;
using ServerManager.Lib.Dat;

namespace ServerManager.Lib.Templates
{
    /// <summary>
    /// Picks several templates. With enforceSingleType the picked templates must all be of one
    /// type (they are then edited together).
    /// </summary>
    public class SelectTemplatesForm : SelectCfgsForm<TemplateCfg>
    {
        private readonly bool enforceSingleType;

        public SelectTemplatesForm(Dats dats) : this(dats, false)
        {
        }

        public SelectTemplatesForm(Dats dats, bool enforceSingleType) : base(dats, "Template")
        {
            this.enforceSingleType = enforceSingleType;
        }

        protected override IEnumerable<TemplateCfg> GetItems()
        {
            return dats.TemplatesDat.Items;
        }

        protected override void ValidateSelection(List<TemplateCfg> selection)
        {
            if (enforceSingleType && selection.Select(i => i.BaseCfg.Type).Distinct().Count() > 1)
            {
                throw new Exception("Please select templates of one type only.");
            }
        }
    }
}
