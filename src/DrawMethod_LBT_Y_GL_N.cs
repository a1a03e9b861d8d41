/*
 * Builds one lofted solid for the "LBT_Y_GL_N" draw method from named numeric parameters. Two
 * closed four-point outlines are computed in parallel planes at y = -GLL2 and y = GLL1 - GLL2, and
 * a solid is lofted between them. The outlines are then deleted, and the solid is rotated about Z
 * and moved to the insertion point. Finally every string and numeric parameter is attached to the
 * solid as XData, and the solid is coloured from s["color"].
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI.WebControls;
using MainFormWithIterface;
using Calveren.Plugin;
using Point = Calveren.Plugin.Point;

namespace DrawMethod_LBT_Y_GL_N
{
    public class DrawMethod_LBT_Y_GL_N:IDrawMethod
    {
        /// <summary>
        /// Returns the method names this action answers to, paired with the drawing action itself.
        /// </summary>
        public ValueTuple<string[], Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>> DrawMethod()
        {
            return new ValueTuple<string[], Action<Dictionary<string, string>, Dictionary<string, double>, List<ulong>>>(
                new string[] { "LBT_Y_GL_N" }, (s, d, tempIds) =>
                {
                    // Every key read from d, plus "北偏角" and s["color"], must be present, or the
                    // indexer throws before anything is drawn.
                    double GLH = d["GLH"];    //球罐支柱高度
                    double GLW1 = d["GLW1"];   //球罐支柱外侧底板长度
                    double GLW2 = d["GLW2"];   //球罐支柱内侧底板长度
                    double GLL1 = d["GLL1"];   //球罐支柱底板厚度
                    double GLL2 = d["GLL2"];   //球罐支柱腹板厚度
                    double P = d["P"] * Math.PI / 180;    //月牙板背板截面角度
                    double W = d["W"];      //月牙板筋板宽度
                    double a = d["a"] * Math.PI / 180;    //球罐支柱角度
                    double x = d["x"];    //插入点X坐标
                    double y = d["y"];    //插入点Y坐标
                    double z = d["z"];    //插入点Z坐标
                    // 北偏角 is in degrees like P and a; the sum rotates the solid about Z by the
                    // heading plus the leg angle less a right angle.
                    double beiPJ = d["北偏角"] * Math.PI / 180 + a - Math.PI / 2;    //北偏角+支柱角度

                    // Dividing by sin(a) stretches the widths along the slanted leg, so they grow
                    // without bound as a nears 0.
                    double b1 = GLW1 / Math.Sin(a);
                    double b2 = GLW2 / Math.Sin(a);
                    double b3 = W / Math.Sin(a);
                    double tanA = Math.Tan(Math.PI / 2 - a);
                    // The two outlines are shifted along X by their plane's y times tan(90° - a),
                    // so x2 - x1 = GLL1·tanA; for a = 60° and GLL1 = 20 the shift is about 11.5,
                    // and for a = 90° it is 0.
                    double x1 = b1 + b2 - GLL2 * tanA;
                    double x2 = b1 + b2 + (GLL1 - GLL2) * tanA;
                    double tanAA = Math.Tan(Math.PI / 2 - a);
                    double tanAAA = Math.Tan(Math.PI / 2 - a);
                    double s1 = b3 - GLL2 * tanAA;
                    double s2 = b3 + (GLL1 - GLL2) * tanAAA;

                    // Each corner's top lies on a plane sloped by P, with z = -(x - s)·tan P, and
                    // its bottom lies GLH / cos P lower. The outline is therefore b2 wide in X and
                    // sheared by P.
                    Point[] p_1 = new Point[]
                    {
                        new Point(x1, -GLL2, -(x1-s1)*Math.Tan(P)),
                        new Point(x1, -GLL2, -(x1-s1)*Math.Tan(P)-GLH/Math.Cos(P)),
                        new Point(x1-b2, -GLL2, -(x1-s1-b2)*Math.Tan(P)-GLH/Math.Cos(P)),
                        new Point(x1-b2, -GLL2,-(x1-s1-b2)*Math.Tan(P))
                    };
                    Point[] p_2 = new Point[]
                    {
                        new Point(x2, GLL1-GLL2, -(x2-s2)*Math.Tan(P)),
                        new Point(x2, GLL1-GLL2, -(x2-s2)*Math.Tan(P)-GLH/Math.Cos(P)),
                        new Point(x2-b2, GLL1-GLL2, -(x2-s2-b2)*Math.Tan(P)-GLH/Math.Cos(P)),
                        new Point(x2-b2, GLL1-GLL2,-(x2-s2-b2)*Math.Tan(P))
                    };

                    // The first element is passed by ref along with the count, so the call reads
                    // the points from the array in order; true closes the outline.
                    ulong id1 = CCreateObject.CreatePline(ref p_1[0], p_1.Length, true);
                    ulong id2 = CCreateObject.CreatePline(ref p_2[0], p_2.Length, true);
                    ulong[] ids = new ulong[] { id1, id2 };
                    // Only the lofted solid is kept; both profile outlines are deleted once the
                    // loft exists.
                    ulong id = CCreateObject.LoftSolid(ref ids[0], ids.Length);
                    CCreateObject.ObjectDelete(id1);
                    CCreateObject.ObjectDelete(id2);

                    // The rotation comes before the move, so the solid turns about the Z axis
                    // through the origin, where it was built.
                    CCreateObject.ObjectTransform_Z(id, beiPJ);
                    CCreateObject.ObjectMove(id, new Point(), new Point(x, y, z));
                    foreach (var e in s)
                    {
                        Tools.AddXData(id, e.Key, e.Value);
                    }
                    foreach (var e in d)
                    {
                        Tools.AddXData(id, e.Key, e.Value.ToString());
                    }

                    // The colour string is parsed with WebColorConverter, which accepts names such
                    // as "Red" or hex forms such as "#FF0000".
                    var color = (Color)new WebColorConverter().ConvertFromString(s["color"]);
                    Tools.SetObjectColor(id, color.R, color.G, color.B);
                });
        }
    }
}
