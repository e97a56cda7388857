/*
 * Carries export options as settable properties: file name and folder, whether to write and open a
 * file, email details, and a callback for saving lines.
 */
using System;

namespace Warehouse.Business.Exchange
{
    public class ExportSettings
    {
        public string FileName { get; set; } 

        public bool ToFile { get; set; }

        public bool OpenFile { get; set; }

        public string FolderName { get; set; }

        public string Email { get; set; }

        public string EmailSubject { get; set; }

        public string EmailBody { get; set; }

        public bool EmailBodyIsHtml { get; set; }

        public Action<string[]> CustomSaveLines { get; set; }
    }
}
