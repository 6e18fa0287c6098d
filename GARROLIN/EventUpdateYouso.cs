/*
 * Declares a handler type that passes the sender and a sequence of IDrawItem objects.
 */
using CadDrawControl;
using CG;
using GARROLIN.JDT;
using static GARROLIN.JDT.JDTFile;
using GARROLIN.YousoUI;
using System.Collections.Generic;

namespace GARROLIN
{
    public delegate void EventUpdateYouso(object sender, IEnumerable<IDrawItem> Items);
}
