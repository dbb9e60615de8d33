/*
 * Names the linear unit of Active.Database from its INSUNITS setting, falling back to the
 * INSUNITSDEFTARGET system variable when INSUNITS is undefined.
 */
using System;
using System.Globalization;
using Autodesk.AutoCAD.ApplicationServices.Core;
using Autodesk.AutoCAD.DatabaseServices;

namespace Rennetor.LiveLink.AutoCAD.Dwg
{
    public class DwgUnitResolver : IDwgUnitResolver
    {
        public String GetAutoCadLinearUnit()
        {
            if (Active.Database.Insunits != UnitsValue.Undefined)
            {
                return Active.Database.Insunits.ToString();
            }

            int unitEnumVal = Convert.ToInt32(Application.GetSystemVariable("INSUNITSDEFTARGET"),
                CultureInfo.InvariantCulture);
            // A zero fallback yields lowercase "undefined", unlike the enum names returned in the
            // other cases.
            return unitEnumVal == 0 ? "undefined" : ((UnitsValue)unitEnumVal).ToString();
        }
    }
}
