/*
 * Carries one command for the MyPos terminal plus text property values keyed by property enum.
 */
using PinPadService.Enums;
using PinPadService.Enums.MyPos;
using System.Collections.Generic;

namespace PinPadService.Models.MyPos
{
    public class MyPosCommandModel
    {
        public MyPosCommandEnum MyPosCommand { get; set; }

        public Dictionary<MyPosPropertyEnum, string> myPosPropertyEnums { get; set; }
    }
}
