/*
 * Turns a fault code into the image and overlay geometry to draw for it, reading and parsing a
 * per-model-family JSON embedded resource on every lookup. Each data row is [faultCode, x1, y1,
 * x2, y2, imageIndex] plus an optional seventh flag, and imageIndex selects from imageFileNames.
 * FaultImageData decodes one row into an image path and a detail type: None, Dot, Rectangle or
 * TwoDots.
 */
using System;
using System.Collections.Generic;
using SelteTec.Contracts;
using Newtonsoft.Json;
using Xamarin.Forms;
namespace SelteTec.Data.Readers
{

	public class JsonFaultImageDataHelper
	{
		/// <summary>
		/// When isDualFuel is set and the dual-fuel table exists, that table is searched first and
		/// its first match returned. Otherwise the standard table is scanned in full, so its last
		/// match wins. Null means no row matched.
		/// </summary>
		public static FaultImageData GetFaultData(UnitModelFamily modelFamily, int faultCode, bool isDualFuel = false)
		{
			JsonFaultImageData jsonFaultImageData = JsonFaultImageDataHelper.GetJsonFaultImageDataForModelFamily(modelFamily);

			FaultImageData returnData = null;
			if (isDualFuel && jsonFaultImageData.imageRatioAndFileImageData_DualFuel != null)
			{
				foreach (var potentialData in jsonFaultImageData.imageRatioAndFileImageData_DualFuel)
				{
					if ((int)potentialData[0] == faultCode)
					{
						return new FaultImageData(potentialData, jsonFaultImageData.imageFileNames, modelFamily);
					}
				}
			}

			foreach (var potentialData in jsonFaultImageData.imageRatioAndFileImageData)
			{
				if ((int)potentialData[0] == faultCode)
				{
					returnData = new FaultImageData(potentialData, jsonFaultImageData.imageFileNames, modelFamily);
				}
			}
			return returnData;
		}

		/// <summary>
		/// A deserialization failure is rethrown with the raw JSON in the message.
		/// </summary>
		public static JsonFaultImageData GetJsonFaultImageDataForModelFamily(UnitModelFamily modelFamily)
		{
			string json = JsonFileReader.ReadContentsOfJsonFile(PathForUnitFaultJsonData(modelFamily));
			try
			{
				return JsonConvert.DeserializeObject<JsonFaultImageData>(json);
			}
			catch
			{
				throw new Exception("Couldn't convert to '" + nameof(JsonFaultImageData) + "': " + json);
			}
		}

		public static string PathForUnitFaultJsonData(UnitModelFamily modelFamily)
		{
			return "SelteTec.Data.JSON.UnitStatus.Faults." + modelFamily.ToString() + ".json";
		}

		public static string PathForUnitFaultImage(UnitModelFamily modelFamily, string filename)
		{
			return "SelteTec.Media.Images." + modelFamily.ToString() + "." + filename;
		}

	}

	public class JsonFaultImageData
	{
		public IList<string> imageFileNames;
		public IList<IList<double>> imageRatioAndFileImageData;
		public IList<IList<double>> imageRatioAndFileImageData_DualFuel;
	}

	public class FaultImageData
	{
		public int FaultCode { get; private set; }
		public string ImageName { get; private set; }
		public string ImagePath { get; private set; }

		public FaultImageDetailType detailImageType { get; private set; }

		public float StartX { get; private set; }
		public float StartY { get; private set; }
		public float EndX { get; private set; }
		public float EndY { get; private set; }
		public bool HasTwoDots { get; private set; }

		public FaultImageData(IList<double> data, IList<string> imageNames, UnitModelFamily modelFamily)
		{
			FaultCode = (int)data[0];

			int imageNameIndex = (int)data[5];
			ImageName = imageNames[imageNameIndex];
			ImagePath = JsonFaultImageDataHelper.PathForUnitFaultImage(modelFamily, ImageName);

			StartX = (float)data[1];
			StartY = (float)data[2];
			EndX = (float)data[3];
			EndY = (float)data[4];

			// StartX not positive gives None. EndX equal to StartX, or 0, gives Dot. Otherwise a
			// seventh value of 1 gives TwoDots, else Rectangle. Example: [12, 0.6, 0.4, 0.2, 0.8,
			// 1] is a Rectangle normalised to X 0.2–0.6 and Y 0.4–0.8, using imageFileNames[1].
			if (StartX > 0)
			{
				if (StartX == EndX ||
					EndX == 0)
				{
					detailImageType = FaultImageDetailType.Dot;
				}
				else
				{
					detailImageType = FaultImageDetailType.Rectangle;
					if (data.Count >= 7 &&
						((int)data[6] == 1))
					{
						detailImageType = FaultImageDetailType.TwoDots;
					}

					// Only rectangles are reordered so that start is no greater than end; two dots
					// keep their given points.
					if (detailImageType == FaultImageDetailType.Rectangle)
					{
						if (StartX > EndX)
						{
							StartX = (float)data[3];
							EndX = (float)data[1];
						}
						if (StartY > EndY)
						{
							StartY = (float)data[4];
							EndY = (float)data[2];
						}
					}
				}
			}
			else
			{
				detailImageType = FaultImageDetailType.None;
			}
		}

		public Point ImageDotPoint()
		{
			return new Point(StartX, StartY);
		}

		public Point ImageSecondDotPoint()
		{
			return new Point(EndX, EndY);
		}

		/// <summary>
		/// The Rectangle's Width and Height carry EndX and EndY, the end corner rather than a size.
		/// </summary>
		public Xamarin.Forms.Rectangle ImageStartEndRatios()
		{
			return new Rectangle(StartX, StartY, EndX, EndY);
		}
	}

}
