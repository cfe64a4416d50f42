using System;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BCF_Manager
{
    /// <summary>
    /// Static helpers that convert between a View3D section box and BCF clipping planes. Revit
    /// values are in feet and BCF values in meters. One pair of methods places planes using a
    /// coordinate base and a north angle. The other pair uses a ProjectPosition.
    /// </summary>
    public class ClippingPlanes
    {
        // Scale is used inside BCF code but the values used in Revit UI
        // are divided by scale after the calculations. Otherwise Max value in Revit UI
        // for section box is not correct.
        private const double dScale = 0.3048;
        /// <summary>
        /// Absolute tolerance used by IsZero, AreEqual and IsPlusMinusOne, both on direction
        /// components and on values.
        /// </summary>
        private const double dMargin = 0.00001;

        // Create clipping planes for BCF
        // to match Revit's section box
        internal static bool GetPlanesFromRevit(View3D view3d, ref BC_ViewPoint pViewpoint, XYZ coordinateBase, double northAngle)
        {
            // Returns false and leaves the viewpoint's planes untouched when the view has no
            // section box or the box is disabled.
            bool bCreateClippingPlanes = false;

            // Get values from section box.
            BoundingBoxXYZ? bbox = view3d.GetSectionBox();
            // If Section box exists, it is not dimmed and active.
            if ((bbox is not null) && bbox.Enabled)
            {
                // Origin, BasisX, BasisY are defined where the bounding box 
                // should be rotated around the z-axis vertical in the local coordinate system. 
                // Rotation is storef by the angel around (local) z-axis in radians.
                XYZ origin = bbox.Transform.Origin;
                XYZ basisX = bbox.Transform.BasisX;
                XYZ basisY = bbox.Transform.BasisY;
                // The rotation is skipped when the angle is within dMargin of zero.
                if (!IsZero(northAngle))
                {
                    // Rotates about world Z through the world origin, not the box origin, so the
                    // origin moves together with both bases.
                    Transform tr1 = Transform.CreateRotationAtPoint(XYZ.BasisZ, northAngle, XYZ.Zero);
                    origin = tr1.OfPoint(origin);
                    basisX = tr1.OfVector(basisX);
                    basisY = tr1.OfVector(basisY);
                }

                // Remove existing clipping planes.
                uint nrOfClipPlanes = pViewpoint.GetNumberOfClippingPlanes();
                // Planes are removed from the last index down so that each index stays valid. The
                // six planes written next start with +basisY. SetPlanesToRevit takes the first
                // vertical plane it reads as the box's Y axis, so a round trip restores the same
                // axes.
                for (uint iPlane = nrOfClipPlanes; iPlane > 0; iPlane--)
                    pViewpoint.RemoveClippingPlaneByIndex(iPlane - 1);

                // Create new clipping planes.
                // south
                CreateClippingPlane(ref pViewpoint, new BC_3DPoint(basisY.X, basisY.Y, 0), new BC_3DPoint(origin.X + bbox.Max.Y * basisY.X, origin.Y + bbox.Max.Y * basisY.Y, 0), coordinateBase);
                // north
                CreateClippingPlane(ref pViewpoint, new BC_3DPoint(-basisY.X, -basisY.Y, 0), new BC_3DPoint(origin.X + bbox.Min.Y * basisY.X, origin.Y + bbox.Min.Y * basisY.Y, 0), coordinateBase);
                // east
                CreateClippingPlane(ref pViewpoint, new BC_3DPoint(basisX.X, basisX.Y, 0), new BC_3DPoint(origin.X + bbox.Max.X * basisX.X, origin.Y + bbox.Max.X * basisX.Y, 0), coordinateBase);
                // west
                CreateClippingPlane(ref pViewpoint, new BC_3DPoint(-basisX.X, -basisX.Y, 0), new BC_3DPoint(origin.X + bbox.Min.X * basisX.X, origin.Y + bbox.Min.X * basisX.Y, 0), coordinateBase);
                // up
                CreateClippingPlane(ref pViewpoint, new BC_3DPoint(0, 0, 1), new BC_3DPoint(0, 0, bbox.Max.Z + origin.Z), coordinateBase);
                // down
                CreateClippingPlane(ref pViewpoint, new BC_3DPoint(0, 0, -1), new BC_3DPoint(0, 0, bbox.Min.Z + origin.Z), coordinateBase);

                // Clipping planes are now correctly defined.
                bCreateClippingPlanes = true;
            }
            return bCreateClippingPlanes;
        }
        /// <summary>
        /// Shifts a point in feet by coordinateBase and then converts it to meters. Example: X =
        /// 110 ft with base X = 10 ft gives 100 ft, which becomes 30.48 m. The direction is passed
        /// on unchanged.
        /// </summary>
        private static void CreateClippingPlane(ref BC_ViewPoint pViewpoint, BC_3DPoint dir, BC_3DPoint point, XYZ coordinateBase)
        {
            // Move to correct RevitCoordinate location.
            point = new BC_3DPoint(point.GetX() - coordinateBase.X, point.GetY() - coordinateBase.Y, point.GetZ() - coordinateBase.Z);
            // Convert to meters and cm
            point = new BC_3DPoint(point.GetX() * dScale, point.GetY() * dScale, point.GetZ() * dScale);
            // Create clipping plane
            pViewpoint.CreateClippingPlane(dir, point);
        }

        // Set visible clipping planes from BCF to Revit
        internal static bool SetPlanesToRevit(View3D view3d, BC_ViewPoint pViewpoint, Document doc, ref uint nrOfTiltedClipPlanes, XYZ coordinateBase, double northAngle, bool bResetPlanes = true)
        {
            // Returns true only when at least one plane was applied and SetSectionBox did not
            // throw. When the view has no section box, nothing is changed and nrOfTiltedClipPlanes
            // keeps the caller's value.
            bool bSetClippingPlanes = false;

            // Get values from section box.
            BoundingBoxXYZ? bbox = view3d.GetSectionBox();
            // Without a section box there is nothing to adjust, so the method returns false.
            if (bbox is not null)
            {
                // Activate bounding box (so it is displayed), if not active.
                bbox.Enabled = true;

                // Number of clipping planes in BCF viewpoint
                uint nrOfClipPlanes = pViewpoint.GetNumberOfClippingPlanes();
                bool bClippingPlanesFound = false;

                // Minimum and maximum values for clipping box.
                double inOutExtend = 100;
                // The limits are collected in meters and divided by dScale at the end. With
                // bResetPlanes, an axis with no matching plane gets ±100, which becomes about
                // ±328.08 ft.
                double minX = bResetPlanes ? -inOutExtend : bbox.Min.X * dScale;
                double minY = bResetPlanes ? -inOutExtend : bbox.Min.Y * dScale;
                double minZ = bResetPlanes ? -inOutExtend : bbox.Min.Z * dScale;
                double maxX = bResetPlanes ? inOutExtend : bbox.Max.X * dScale;
                double maxY = bResetPlanes ? inOutExtend : bbox.Max.Y * dScale;
                double maxZ = bResetPlanes ? inOutExtend : bbox.Max.Z * dScale;

                // Saved BCF clippine plane may be orientated
                // horizontally (at an angle to North relevant)
                // allowing for navigation in plan.
                // Section box doesn't support that, but will rquire
                // a rotation of the bounding box freedom to reflect 
                // this plan view in Revit UI.
                XYZ planeAngleDirection = null;

                // nr of tilted clipping planes have to be deleted
                nrOfTiltedClipPlanes = 0;

                // ! When reading clipping planes from a BCF file, the coordinates are relative to the IfcSite insertion point !
                // ! This Z offset is taken into account in this code !
                double localpoint_Z_offset = coordinateBase.Z;
                // The Z offset is already added to point.Z in meters below. Zeroing Z here makes
                // the subtraction at the upper and lower planes add nothing, so the offset is not
                // applied twice.
                coordinateBase = new XYZ(coordinateBase.X, coordinateBase.Y, 0);

                // Loop over all BCF clipping planes,
                // collect min & max values for section box.
                for (uint iPlane = 0; iPlane < nrOfClipPlanes; iPlane++)
                {
                    // Get BCF clippixng plane data
                    // The C# dll does not bound check (C++ does).
                    // If boundcheck is disabled compiler does not complain.
                    BC_ClippingPlane cp = pViewpoint.GetClippingPlaneByIndex(iPlane);
                    BC_3DPoint pCoord = cp.GetLocation();
                    BC_3DPoint pDir = cp.GetDirection();

                    // !! coordinates are in meter, cm => feet !!
                    XYZ point = new XYZ(pCoord.GetX(), pCoord.GetY(), pCoord.GetZ() + localpoint_Z_offset * dScale);
                    XYZ normal = new XYZ(pDir.GetX(), pDir.GetY(), pDir.GetZ());
                    // Check that vector length is not zero
                    if (!normal.IsZeroLength())
                    {
                        normal.Normalize();
                        // Clipping plane is vertical
                        if (IsZero(normal.Z))
                        {
                            // Only the first vertical plane fixes the box orientation. Every later
                            // vertical plane is classified relative to it.
                            if (planeAngleDirection is null)
                            {
                                planeAngleDirection = normal;
                                // Prepare new transformation matrix only once
                                try
                                {
                                    Transform tr1 = Transform.Identity;
                                    XYZ dirUnrotated = Transform.CreateRotationAtPoint(XYZ.BasisZ, -northAngle, XYZ.Zero).OfVector(planeAngleDirection);
                                    BC_3DPoint pDirLoc = new BC_3DPoint(dirUnrotated.X, dirUnrotated.Y, dirUnrotated.Z);
                                    BC_3DPoint pDefault = new BC_3DPoint(0, 0, 0);
                                    tr1.Origin = new XYZ(pDefault.GetX(), pDefault.GetY(), pDefault.GetZ());
                                    // BasisX is the reference direction turned by -90° about Z,
                                    // (y, -x), so that BasisX × BasisY gives +Z. Normalize also
                                    // rescales after the Z component is dropped.
                                    tr1.BasisX = new XYZ(pDirLoc.GetY(), -pDirLoc.GetX(), 0).Normalize();
                                    tr1.BasisY = new XYZ(pDirLoc.GetX(), pDirLoc.GetY(), 0).Normalize();
                                    tr1.BasisZ = new XYZ(0, 0, 1);
                                    bbox.Transform = tr1;
                                    bClippingPlanesFound = true;
                                }
                                catch (Exception ex)
                                {
                                    // On failure the method returns before the section box is
                                    // touched. nrOfTiltedClipPlanes then holds only the planes
                                    // counted so far.
                                    Globals.HandleException(ex);
                                    bSetClippingPlanes = false;
                                    return bSetClippingPlanes;
                                }
                            }
                            if (planeAngleDirection != null)
                            {
                                // This is the signed offset of the plane along its normal in
                                // meters, plus the coordinate base projected on the same normal.
                                // Example: point (3, 4) m, normal (0, 1) and base (10, 5) ft give
                                // 4 + 5 × 0.3048 = 5.524 m, which is about 18.12 ft after the
                                // division by dScale.
                                double fPlaneOffset = point.X * normal.X + point.Y * normal.Y;
                                double fCoordinateBasePosition = coordinateBase.X * normal.X + coordinateBase.Y * normal.Y;
                                fPlaneOffset = fPlaneOffset + fCoordinateBasePosition * dScale;

                                // South
                                if (AreEqual(planeAngleDirection.X, normal.X) && AreEqual(planeAngleDirection.Y, normal.Y))
                                {
                                    // A normal equal to the reference direction points along the
                                    // new box's +Y, so the plane limits Y from above.
                                    maxY = fPlaneOffset;
                                    bClippingPlanesFound = true;
                                }
                                // North
                                else if (AreEqual(planeAngleDirection.X, -normal.X) && AreEqual(planeAngleDirection.Y, -normal.Y))
                                {
                                    // The normal points along -Y, so the offset along it is the
                                    // negated Y coordinate. Example: a face at y = -2 m gives an
                                    // offset of 2 and minY = -2.
                                    minY = -fPlaneOffset;
                                    bClippingPlanesFound = true;
                                }
                                // East
                                else if (AreEqual(planeAngleDirection.Y, normal.X) && AreEqual(planeAngleDirection.X, -normal.Y))
                                {
                                    // A normal equal to (refY, -refX) is the new BasisX, so the
                                    // plane limits X from above. Vertical planes that match none
                                    // of the four directions change nothing and are not counted as
                                    // tilted.
                                    maxX = fPlaneOffset;
                                    bClippingPlanesFound = true;
                                }
                                // West
                                else if (AreEqual(planeAngleDirection.Y, -normal.X) && AreEqual(planeAngleDirection.X, normal.Y))
                                {
                                    minX = -fPlaneOffset;
                                    bClippingPlanesFound = true;
                                }
                            }
                        }
                        // Clipping plane is horizontal
                        else if (IsPlusMinusOne(normal.Z))
                        {
                            // Upper
                            if (normal.Z > 0)
                            {
                                // coordinateBase.Z was set to 0 above, so only the Z offset added
                                // when reading the point takes effect here.
                                maxZ = point.Z - coordinateBase.Z * dScale;
                            }
                            // Lower
                            else
                            {
                                minZ = point.Z - coordinateBase.Z * dScale;
                            }
                            bClippingPlanesFound = true;
                        }
                        // clipping plane not vertical or horizontal
                        else
                        {
                            // Tilted planes cannot be expressed by a box. They are only counted
                            // for the caller and do not change the limits. Planes with a
                            // zero-length normal are neither applied nor counted.
                            nrOfTiltedClipPlanes++; // to be removed manualy
                        }
                    }
                }

                // If relevant clipping planes are found
                // set the section box.
                if (bClippingPlanesFound)
                {
                    // The limits are converted from meters back to feet.
                    bbox.Min = new XYZ(minX / dScale, minY / dScale, minZ / dScale);
                    bbox.Max = new XYZ(maxX / dScale, maxY / dScale, maxZ / dScale);
                    bbox.Enabled = true;
                    using Transaction tx = new(doc);
                    // SetSectionBox changes the document, so it needs an open transaction.
                    tx.Start("Set section box");
                    try
                    {
                        view3d.SetSectionBox(bbox);
                        bSetClippingPlanes = true;
                    }
                    catch (Exception ex)
                    {
                        Globals.HandleException(ex);
                        bSetClippingPlanes = false;
                    }
                    // The transaction is committed even when SetSectionBox threw. In that case the
                    // method still returns false.
                    tx.Commit();
                }
            }
            return bSetClippingPlanes;
        }
        private static bool IsZero(double dValue)
        {
            // This holds for values strictly inside ±dMargin. Exactly 0.00001 does not count as
            // zero.
            return Math.Abs(dValue) < dMargin;
        }
        private static bool AreEqual(double dValue1, double dValue2)
        {
            return Math.Abs(dValue1 - dValue2) < dMargin;
        }
        private static bool IsPlusMinusOne(double dValue)
        {
            return Math.Abs(Math.Abs(dValue) - 1) < dMargin;
        }

        // Create clipping planes for BCF
        // to match Revit's section box
        internal static bool GetPlanesFromRevitProjectPosition(View3D view3d, ref BC_ViewPoint pViewpoint, ProjectPosition projectPosition)
        {
            // Same as GetPlanesFromRevit, but the box is not rotated here. Each plane's point and
            // direction are instead adjusted with projectPosition in
            // CreateClippingPlaneProjectPosition.
            bool bCreateClippingPlanes = false;

            // Get values from section box.
            BoundingBoxXYZ? bbox = view3d.GetSectionBox();
            // If Section box exists, it is not dimmed and active.
            if ((bbox is not null) && bbox.Enabled)
            {
                // Original origin, BasisX, BasisY are defined where the bounding box 
                // should be rotated around the z-axis vertical in the local coordinate system. 
                // Rotation is storef by the angel around (local) z-axis in radians.
                // But origin seems to keep world XYZ coordinates, dfferent from what can be set in Revit.
                XYZ origin = bbox.Transform.Origin;
                XYZ basisX = bbox.Transform.BasisX;
                XYZ basisY = bbox.Transform.BasisY;

                // Remove existing clipping planes.
                uint nrOfClipPlanes = pViewpoint.GetNumberOfClippingPlanes();
                for (uint iPlane = nrOfClipPlanes; iPlane > 0; iPlane--)
                    pViewpoint.RemoveClippingPlaneByIndex(iPlane - 1);

                // Create new clipping planes.
                // south
                CreateClippingPlaneProjectPosition(ref pViewpoint, new BC_3DPoint(basisY.X, basisY.Y, 0), new BC_3DPoint(origin.X + bbox.Max.Y * basisY.X, origin.Y + bbox.Max.Y * basisY.Y, 0), projectPosition);
                // north
                CreateClippingPlaneProjectPosition(ref pViewpoint, new BC_3DPoint(-basisY.X, -basisY.Y, 0), new BC_3DPoint(origin.X + bbox.Min.Y * basisY.X, origin.Y + bbox.Min.Y * basisY.Y, 0), projectPosition);
                // east
                CreateClippingPlaneProjectPosition(ref pViewpoint, new BC_3DPoint(basisX.X, basisX.Y, 0), new BC_3DPoint(origin.X + bbox.Max.X * basisX.X, origin.Y + bbox.Max.X * basisX.Y, 0), projectPosition);
                // west
                CreateClippingPlaneProjectPosition(ref pViewpoint, new BC_3DPoint(-basisX.X, -basisX.Y, 0), new BC_3DPoint(origin.X + bbox.Min.X * basisX.X, origin.Y + bbox.Min.X * basisX.Y, 0), projectPosition);
                // up
                CreateClippingPlaneProjectPosition(ref pViewpoint, new BC_3DPoint(0, 0, 1), new BC_3DPoint(0, 0, bbox.Max.Z + origin.Z), projectPosition);
                // down
                CreateClippingPlaneProjectPosition(ref pViewpoint, new BC_3DPoint(0, 0, -1), new BC_3DPoint(0, 0, bbox.Min.Z + origin.Z), projectPosition);

                // Clipping planes are now correctly defined.
                bCreateClippingPlanes = true;
            }
            return bCreateClippingPlanes;
        }
        /// <summary>
        /// The point is adjusted while still in feet and only then scaled to meters. Reversing the
        /// order would mix feet and meters. The direction is adjusted by projectPosition.Angle and
        /// is not scaled.
        /// </summary>
        private static void CreateClippingPlaneProjectPosition(ref BC_ViewPoint pViewpoint, BC_3DPoint dir, BC_3DPoint point, ProjectPosition projectPosition)
        {
            // Move to correct RevitCoordinate location.
            App_Interface.AddProjectBasePointToPoint(ref point, projectPosition);

            // Rotate direction vectors.
            App_Interface.AddProjectBasePointToDirection(ref dir, projectPosition.Angle);

            // Convert to meters and cm
            point = new BC_3DPoint(point.GetX() * dScale, point.GetY() * dScale, point.GetZ() * dScale);
            // Create clipping plane
            pViewpoint.CreateClippingPlane(dir, point);
        }

        // Set visible clipping planes from BCF to Revit
        internal static bool SetPlanesToRevitProjectPosition(View3D view3d, BC_ViewPoint pViewpoint, Document doc, ref uint nrOfTiltedClipPlanes, ProjectPosition projectPosition, bool bResetPlanes = true)
        {
            // Counterpart of GetPlanesFromRevitProjectPosition, with the same return and
            // no-section-box rules as SetPlanesToRevit.
            bool bSetClippingPlanes = false;

            // Get values from section box.
            BoundingBoxXYZ? bbox = view3d.GetSectionBox();
            if (bbox is not null)
            {
                // Activate bounding box (so it is displayed), if not active.
                bbox.Enabled = true;

                // Number of clipping planes in BCF viewpoint
                uint nrOfClipPlanes = pViewpoint.GetNumberOfClippingPlanes();
                bool bClippingPlanesFound = false;

                // Minimum and maximum values for clipping box.
                double inOutExtend = 100;
                double minX = bResetPlanes ? -inOutExtend : bbox.Min.X * dScale;
                double minY = bResetPlanes ? -inOutExtend : bbox.Min.Y * dScale;
                double minZ = bResetPlanes ? -inOutExtend : bbox.Min.Z * dScale;
                double maxX = bResetPlanes ? inOutExtend : bbox.Max.X * dScale;
                double maxY = bResetPlanes ? inOutExtend : bbox.Max.Y * dScale;
                double maxZ = bResetPlanes ? inOutExtend : bbox.Max.Z * dScale;

                // Saved BCF clippine plane may be orientated
                // horizontally (at an angle to North relevant)
                // allowing for navigation in plan.
                // Section box doesn't support that, but will rquire
                // a rotation of the bounding box freedom to reflect 
                // this plan view in Revit UI.
                XYZ planeAngleDirection = null;

                // nr of tilted clipping planes have to be deleted
                nrOfTiltedClipPlanes = 0;

                // Loop over all BCF clipping planes,
                // collect min & max values for section box.
                for (uint iPlane = 0; iPlane < nrOfClipPlanes; iPlane++)
                {
                    // Get BCF clippixng plane data
                    // The C# dll does not bound check (C++ does).
                    // If boundcheck is disabled compiler does not complain.
                    BC_ClippingPlane cp = pViewpoint.GetClippingPlaneByIndex(iPlane);
                    BC_3DPoint pCoord = cp.GetLocation();
                    BC_3DPoint pDir = cp.GetDirection();

                    // !! coordinates are in meter, cm => feet !!
                    XYZ point = new XYZ(pCoord.GetX(), pCoord.GetY(), pCoord.GetZ());
                    XYZ normal = new XYZ(pDir.GetX(), pDir.GetY(), pDir.GetZ());
                    // Check that vector length is not zero
                    if (!normal.IsZeroLength())
                    {
                        normal.Normalize();
                        // Clipping plane is vertical
                        if (IsZero(normal.Z))
                        {
                            if (planeAngleDirection is null)
                            {
                                planeAngleDirection = normal;
                                // Prepare new transformation matrix only once
                                try
                                {
                                    Transform tr1 = Transform.Identity;
                                    BC_3DPoint pDirLoc = new BC_3DPoint(planeAngleDirection.X, planeAngleDirection.Y, planeAngleDirection.Z);
                                    BC_3DPoint pDefault = new BC_3DPoint(0, 0, 0);
                                    // To store BCF direction in Revit remove User2 angle
                                    App_Interface.SubtractProjectBasePointFromDirection(ref pDirLoc, projectPosition.Angle);
                                    tr1.Origin = new XYZ(pDefault.GetX(), pDefault.GetY(), pDefault.GetZ());
                                    tr1.BasisX = new XYZ(pDirLoc.GetY(), -pDirLoc.GetX(), 0).Normalize();
                                    tr1.BasisY = new XYZ(pDirLoc.GetX(), pDirLoc.GetY(), 0).Normalize();
                                    tr1.BasisZ = new XYZ(0, 0, 1);
                                    // set direction
                                    bbox.Transform = tr1;
                                    bClippingPlanesFound = true;
                                }
                                catch (Exception ex)
                                {
                                    Globals.HandleException(ex);
                                    bSetClippingPlanes = false;
                                    return bSetClippingPlanes;
                                }
                            }
                            if (planeAngleDirection != null)
                            {
                                double fPlaneOffset = point.X * normal.X + point.Y * normal.Y;
                                // EastWest and NorthSouth are in feet, so their projection on the
                                // normal is scaled to meters before it is subtracted.
                                double fCoordinateBasePosition = projectPosition.EastWest * normal.X + projectPosition.NorthSouth * normal.Y;
                                fPlaneOffset = fPlaneOffset - fCoordinateBasePosition * dScale;

                                // South
                                if (AreEqual(planeAngleDirection.X, normal.X) && AreEqual(planeAngleDirection.Y, normal.Y))
                                {
                                    maxY = fPlaneOffset;
                                    bClippingPlanesFound = true;
                                }
                                // North
                                else if (AreEqual(planeAngleDirection.X, -normal.X) && AreEqual(planeAngleDirection.Y, -normal.Y))
                                {
                                    minY = -fPlaneOffset;
                                    bClippingPlanesFound = true;
                                }
                                // East
                                else if (AreEqual(planeAngleDirection.Y, normal.X) && AreEqual(planeAngleDirection.X, -normal.Y))
                                {
                                    maxX = fPlaneOffset;
                                    bClippingPlanesFound = true;
                                }
                                // West
                                else if (AreEqual(planeAngleDirection.Y, -normal.X) && AreEqual(planeAngleDirection.X, normal.Y))
                                {
                                    minX = -fPlaneOffset;
                                    bClippingPlanesFound = true;
                                }
                            }
                        }
                        // Clipping plane is horizontal
                        else if (IsPlusMinusOne(normal.Z))
                        {
                            // Upper
                            if (normal.Z > 0)
                            {
                                // Elevation is in feet, so it is scaled to meters before it is
                                // subtracted from the BCF Z.
                                maxZ = point.Z - projectPosition.Elevation * dScale;
                            }
                            // Lower
                            else
                            {
                                minZ = point.Z - projectPosition.Elevation * dScale;
                            }
                            bClippingPlanesFound = true;
                        }
                        // clipping plane not vertical or horizontal
                        else
                        {
                            nrOfTiltedClipPlanes++; // to be removed manualy
                        }
                    }
                }

                // If relevant clipping planes are found
                // set the section box.
                if (bClippingPlanesFound)
                {
                    bbox.Min = new XYZ(minX / dScale, minY / dScale, minZ / dScale);
                    bbox.Max = new XYZ(maxX / dScale, maxY / dScale, maxZ / dScale);
                    bbox.Enabled = true;
                    using Transaction tx = new(doc);
                    tx.Start("Set section box");
                    try
                    {
                        view3d.SetSectionBox(bbox);
                        bSetClippingPlanes = true;
                    }
                    catch (Exception ex)
                    {
                        Globals.HandleException(ex);
                        bSetClippingPlanes = false;
                    }
                    tx.Commit();
                }
            }
            return bSetClippingPlanes;
        }

    }
}
