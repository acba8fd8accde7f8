/*
 * Adds nothing to JsonAlertMessage; it is a distinct type that carries the same alert fields.
 */
using SelteTec.Data.JsonObjects.System;

namespace SelteTec.Data.JsonObjects.Connection
{
	public class JsonUnitDisconnected : JsonAlertMessage
	{
	}
}
