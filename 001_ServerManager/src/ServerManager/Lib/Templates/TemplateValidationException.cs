/*
 * Exception that carries the TemplateCfg which failed validation along with its message.
 */
using System;

namespace ServerManager.Lib.Templates
{
    public class TemplateValidationException : Exception
    {
        public TemplateCfg TemplateCfg;

        public TemplateValidationException(TemplateCfg templateCfg, string message) : base(message)
        {
            this.TemplateCfg = templateCfg;
        }
    }
}
