/*
 * Turns the text shown on a configured keyboard key into an integer key code and stores that code
 * in a key map. DispatchKeyAction finds the keyboard model and its configuration, then picks the
 * key whose settings match the given id. It reads that key's text, maps the text to a code through
 * a fixed chain of comparisons, and writes the code through SetKeyValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using FenviDor.Hmi.Models.Device;
using FenviDor.HMIWizard.Configurations;

namespace CompiledAccessors
{
  internal partial class PropertyAccessors
  {
    private void DispatchKeyAction(FenviDor.Build.Common.Structs.SysSeg a, int b, int c) {
      // f carries the state read by the two predicate methods below, so selectedKeyId and keyboard
      // must be set before either First call runs.
      PropertyAccessors.KeySelectionState f = new PropertyAccessors.KeySelectionState();
      f.selectedKeyId = c;
      f.keyboard = (KeyboardModel)GetKeyboardInfo(keyboardSource);
      // Enumerable.First throws InvalidOperationException when no configuration matches, and the
      // key lookup on the next line does the same; nothing here catches either exception.
      KeyboardConfig config = Enumerable.First<KeyboardConfig>(KeyboardConfigManager.KeyboardConfigs, new Func<KeyboardConfig, bool>(f.MatchKeyboardConfig));
      KeyInfo key = Enumerable.First<KeyInfo>((IEnumerable<KeyInfo>)config.GetKeyConfigSettings(), new Func<KeyInfo, bool>(f.MatchSelectedKey));
      // g is compared against each case below in order, and the first equal case decides the code.
      string g = (string)GetKeyText(key);

      int code;
      // Lowercase letters and digits map to their ASCII codes, so key text "b" gives 98 and "7"
      // gives 55, while F-keys and navigation keys get fixed larger codes. The Period through ESC
      // cases compare against resource text produced by the string parser, which runs again for
      // each comparison reached. PageUp, PageDown, End and Home are compared as literal strings.
      // Any text with no case, such as uppercase "B", falls through to 3158064.
      if (AreStringsEqual(g, "F1")) code = 3223600;
      else if (AreStringsEqual(g, "F2")) code = 3289136;
      else if (AreStringsEqual(g, "F3")) code = 3354672;
      else if (AreStringsEqual(g, "F4")) code = 3420208;
      else if (AreStringsEqual(g, "F5")) code = 3485744;
      else if (AreStringsEqual(g, "F6")) code = 3551280;
      else if (AreStringsEqual(g, "F7")) code = 3616816;
      else if (AreStringsEqual(g, "F8")) code = 3682352;
      else if (AreStringsEqual(g, "F9")) code = 3747888;
      else if (AreStringsEqual(g, "F10")) code = 3158320;
      else if (AreStringsEqual(g, "F11")) code = 3223856;
      else if (AreStringsEqual(g, "F12")) code = 3289392;
      else if (AreStringsEqual(g, "a")) code = 97;
      else if (AreStringsEqual(g, "b")) code = 98;
      else if (AreStringsEqual(g, "c")) code = 99;
      else if (AreStringsEqual(g, "d")) code = 100;
      else if (AreStringsEqual(g, "e")) code = 101;
      else if (AreStringsEqual(g, "f")) code = 102;
      else if (AreStringsEqual(g, "g")) code = 103;
      else if (AreStringsEqual(g, "h")) code = 104;
      else if (AreStringsEqual(g, "i")) code = 105;
      else if (AreStringsEqual(g, "j")) code = 106;
      else if (AreStringsEqual(g, "k")) code = 107;
      else if (AreStringsEqual(g, "l")) code = 108;
      else if (AreStringsEqual(g, "m")) code = 109;
      else if (AreStringsEqual(g, "n")) code = 110;
      else if (AreStringsEqual(g, "o")) code = 111;
      else if (AreStringsEqual(g, "p")) code = 112;
      else if (AreStringsEqual(g, "q")) code = 113;
      else if (AreStringsEqual(g, "r")) code = 114;
      else if (AreStringsEqual(g, "s")) code = 115;
      else if (AreStringsEqual(g, "t")) code = 116;
      else if (AreStringsEqual(g, "u")) code = 117;
      else if (AreStringsEqual(g, "v")) code = 118;
      else if (AreStringsEqual(g, "w")) code = 119;
      else if (AreStringsEqual(g, "x")) code = 120;
      else if (AreStringsEqual(g, "y")) code = 121;
      else if (AreStringsEqual(g, "z")) code = 122;
      else if (AreStringsEqual(g, "0")) code = 48;
      else if (AreStringsEqual(g, "1")) code = 49;
      else if (AreStringsEqual(g, "2")) code = 50;
      else if (AreStringsEqual(g, "3")) code = 51;
      else if (AreStringsEqual(g, "4")) code = 52;
      else if (AreStringsEqual(g, "5")) code = 53;
      else if (AreStringsEqual(g, "6")) code = 54;
      else if (AreStringsEqual(g, "7")) code = 55;
      else if (AreStringsEqual(g, "8")) code = 56;
      else if (AreStringsEqual(g, "9")) code = 57;
      else if (AreStringsEqual(g, ParseWithStringParser(GetStringParser(), "${res:KeySetting_Period}"))) code = 46;
      else if (AreStringsEqual(g, ParseWithStringParser(GetStringParser(), "${res:KeySetting_DEL}"))) code = 3682353;
      else if (AreStringsEqual(g, ParseWithStringParser(GetStringParser(), "${res:KeySetting_UP}"))) code = 3223601;
      else if (AreStringsEqual(g, ParseWithStringParser(GetStringParser(), "${res:KeySetting_DOWN}"))) code = 3289137;
      else if (AreStringsEqual(g, ParseWithStringParser(GetStringParser(), "${res:KeySetting_LEFT}"))) code = 3354673;
      else if (AreStringsEqual(g, ParseWithStringParser(GetStringParser(), "${res:KeySetting_RIGHT}"))) code = 3420209;
      else if (AreStringsEqual(g, ParseWithStringParser(GetStringParser(), "${res:KeySetting_ENT}"))) code = 3485745;
      else if (AreStringsEqual(g, ParseWithStringParser(GetStringParser(), "${res:KeySetting_ESC}"))) code = 3551281;
      else if (AreStringsEqual(g, "PageUp")) code = 3747889;
      else if (AreStringsEqual(g, "PageDown")) code = 3158321;
      else if (AreStringsEqual(g, "End")) code = 3223857;
      else if (AreStringsEqual(g, "Home")) code = 3289393;
      else code = 3158064;

      // The key map comes from a, and b and the constant 1 are passed along with the code, so for
      // key text "b" this call is SetKeyValue(keys, b, 1, 98).
      SetKeyValue(GetKeys(GetKeyMap(a)), b, 1, code);
    }
  }
}
