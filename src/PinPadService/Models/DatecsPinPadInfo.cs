/*
 * Binds the generic pin pad info type to Datecs terminal modes and adds no members.
 */
using PinPadService.Enums;

namespace PinPadService.Models
{
  class DatecsPinPadInfo : PinPadInfo<DatecsTerminalMode>
  {

  }
}
