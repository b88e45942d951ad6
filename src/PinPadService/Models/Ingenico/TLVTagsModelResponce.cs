/*
 * Settable TLV response fields — message type, integer tag, format byte, an enum, int-keyed
 * descriptions and a weekday — with no logic.
 */
using System;
using System.Collections.Generic;
namespace PinPadService.Models.Ingenico
{
    internal class TLVTagsModelResponce
    {
       public int MessageTypeResponce { get; set; }
       public int TagValueResponce { get; set; }
       public byte TagFormatResponce { get; set; }

       public Enum Enumirator { get; set; }

       public Dictionary<int,string> Description { get; set; }

       public DayOfWeek Day { get; set; }

    }
}
