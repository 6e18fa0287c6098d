/*
 * Holds two type references and a list of property items that starts empty, not null.
 */
using System;
using System.Collections.Generic;

namespace UI
{
    public class CTargetAttrib
    {
        public System.Type TargetYousoType { get; set; }
        public Type TargetJdtType { get; set; }
        public List<IPropertyItem> Attribs { get; set; } = new List<IPropertyItem>();


        public CTargetAttrib()
        {
        }

    }
}
