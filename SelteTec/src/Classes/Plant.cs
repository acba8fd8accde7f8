/*
 * Plant holds an array of PlantUnit records that starts empty rather than null; each unit carries
 * a type, name, integer ID, model and serial number.
 */
using SelteTec.Contracts;

namespace SelteTec.Classes
{
    public class Plant
    {
        #region public
        public PlantUnit[] units = new PlantUnit[0];
        #endregion
    }

    public class PlantUnit
    {
        #region public
        public UnitType unitType;
        public string name;
        public int unitID;
        public string model;
        public string serialNumber;
        #endregion
    }
}
