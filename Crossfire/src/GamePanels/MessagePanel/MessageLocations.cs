using System;
using System.ComponentModel;

namespace Crossfire.GamePanels.MessagePanel
{
   /// <summary>
   /// Controls where the messages are shown
   /// </summary>
   [Flags]
   public enum MessageLocations
   {
      [Description("Messages Panel")]
      MessagesPanel = 0x01,
      [Description("Popup Message")]
      PopupMessage = 0x02,
      /// <summary>
      /// Both bits are set, so a test for either single location matches this value.
      /// </summary>
      [Description("Messages Panel + Popup")]
      MessagePanelAndPopup = 0x01 | 0x02
   }
}
