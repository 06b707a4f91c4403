/*
 * Lists elevation references: orthometric, ellipsoidal, or their sum or difference in either
 * order.
 */
namespace PeldeVex.Forms.Gps {
    public enum ElevationType {
        Orthometric, Ellipsoid, OrthometricPlusEllipsoid, OrthometricMinusEllipsoid, EllipsoidMinusOrthometric
    }
}
