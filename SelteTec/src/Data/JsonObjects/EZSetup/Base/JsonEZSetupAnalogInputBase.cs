/*
 * Extends JsonEZSetupBasePage with three strings, five integers whose names start with pl
 * (including plmin and plmax) and a list of JsonEZSetupAnalogInputDevice entries under idl.
 */
using System.Collections.Generic;

namespace SelteTec.Data.JsonObjects.EZSetup.Base
{
	public class JsonEZSetupAnalogInputBase : JsonEZSetupBasePage
    {
        public string						idid	{ get; set; }
        public string						icid	{ get; set; }
        public string						st		{ get; set; }
        public int							plmin	{ get; set; }
        public int							plmax	{ get; set; }
        public int							pldb	{ get; set; }
        public int							pll		{ get; set; }
        public int							plh		{ get; set; }
        public IList<JsonEZSetupAnalogInputDevice> idl { get; set; }
	}
}
