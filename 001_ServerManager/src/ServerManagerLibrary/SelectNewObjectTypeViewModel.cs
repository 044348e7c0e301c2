/*
 * Document in which the user picks the kind of object to create; its title, subtitle and image
 * style describe the page. It keeps the sender it was opened with and passes it to the template
 * and report branches of its tree. Selecting a leaf in that tree closes this document and opens
 * the matching editor.
 */
using System.Collections.Generic;

namespace ServerManagerLibrary
{
    public class SelectNewObjectTypeViewModel : DocumentViewModel
    {
        private readonly object sender;

        public SelectNewObjectTypeViewModel(object sender)
        {
            this.sender = sender;
            this.Text = Resources.NEW_OBJECT_TYPE_TITLE;
        }

        public string DetailTitle
        {
            get { return Resources.NEW_OBJECT_TYPE_TITLE; }
        }

        public string DetailSubTitle
        {
            get { return Resources.NEW_OBJECT_TYPE_SUB_TITLE; }
        }

        public string ImageLargeStyle
        {
            get { return "NewDocumentStyle"; }
        }


        public List<TreeNodeViewModel> TreeVMs
        {
            get
            {
                // A new tree is built on every read, so each read returns fresh nodes and nothing
                // set on earlier nodes carries over.
                return new List<TreeNodeViewModel>()
                {
                    new NewHostViewModel(),
                    new NewTemplateViewModel(this.sender),
                    new NewReportViewModel(this.sender),
                    new NewDataProviderViewModel(),
                    new NewDirectoryServiceViewModel(),
                    new NewAutoConfigViewModel(),
                    new NewFilterViewModel(),
                    new NewActionViewModel(),
                    new NewScheduleViewModel(),
                    new NewKeyValueViewModel()
                };
            }
        }
    }
}
