/*
 * Arranges the children of this object evenly around a circle and lets a tracked transform's
 * movement spin the ring. Reposition counts the children and derives a radius from
 * UICore.bottomSide using the item size and angular step. It places each child by rotating a start
 * point about the origin, then resets the ring through Init. Each LateUpdate runs any requested
 * reposition. When toAngle is set, it converts toAngle's movement since the last frame into a
 * rotation of this object about the chosen axis, treating that movement as arc length. SetSnap
 * moves toAngle to the nearest child slot along the circumference and returns the wrapped child
 * index.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Grid Circle")]
public class UIGridCircle : MonoBehaviour
{
    public enum AxisType 
    { 
        X = 0 , 
        Y = 1 ,
        Z = 2 ,
    } ;

    /// <summary>
    /// Setting this makes the next LateUpdate run Reposition once and clear the flag.
    /// </summary>
    public bool repositionNow = false ;
    public AxisType axisType;
    public bool Inverse;
    public bool rotation;

    public float size = 1 ;
    private int childCount = 0;

    /// <summary>
    /// Offset of the first child from the center; its magnitude is the ring radius. It stays zero
    /// until Reposition runs with at least one child, and SetRotation does nothing while it is
    /// zero.
    /// </summary>
    private Vector3 _startPosition = Vector3.zero;
    public Vector3 startPosition { get { return _startPosition; } }
    public bool hideInactive = true;

    public Transform toAngle ;
    /// <summary>
    /// Position of toAngle seen on the previous frame, so SetRotation can work with per-frame
    /// deltas.
    /// </summary>
    private Vector3 toAngleLast = Vector3.zero;

    public int index = 0;

    /// <summary>
    /// Full arc length of the ring, 2π times the radius; for example, radius 2 gives about 12.57.
    /// </summary>
    float Circumference
    {
        get
        {
            return 6.28318548f * _startPosition.magnitude;
        }
    }

    void Start()
    {
    }

    void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }

        if( toAngle )
        {
            SetRotation();
        }
    }

    public Vector3 Reposition()
    {
        childCount = 0;
        Transform myTrans = transform;

        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);

            // Inactive children are counted only when hideInactive is false.
            if ( !t.gameObject.activeSelf )
            {
                if (hideInactive) continue;
            }

            ++childCount;
        }

        // No children? Nothing to reposition
        if (childCount == 0) return _startPosition;

        // For example, 6 children give a 60 degree step.
        float step = 360f / childCount;
        float DestanceFromCenter = UICore.bottomSide( size, step );
        
        _startPosition = Vector3.zero;
        // The start point always lies perpendicular to the rotation axis: on -Z for the X and Y
        // axes, and on +Y for the Z axis.
        switch (axisType)
        {
            case AxisType.X: _startPosition = new Vector3( 0, 0, -DestanceFromCenter); break;
            case AxisType.Y: _startPosition = new Vector3( 0, 0, -DestanceFromCenter); break;
            case AxisType.Z: _startPosition = new Vector3( 0,DestanceFromCenter, 0); break;
        }

        // Inverse starts at 360 and steps backwards, so the children run the other way round the
        // ring.
        float angle = (Inverse)?360:0;
        step *= (Inverse)?-1:1;

        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);

            // Skip this object if it's not active
            if (!t.gameObject.activeSelf && hideInactive) continue;

            Quaternion tempq ;
            switch (axisType)
            {
                default: tempq=Quaternion.identity; break;
                case AxisType.X: tempq=Quaternion.Euler(angle,0,0); break;
                case AxisType.Y: tempq=Quaternion.Euler(0,angle,0); break;
                case AxisType.Z: tempq=Quaternion.Euler(0,0,angle); break;
            }

            // With a zero pivot this is a plain rotation of the start point. With 4 children and
            // no Inverse, the angles used are 0, 90, 180 and 270.
            t.localPosition = RotateAroundPivot( tempq, _startPosition, Vector3.zero );
            if (rotation) t.localRotation = tempq;

            angle += step;
        }

        // Resets this object's rotation, toAngle and index so the fresh layout starts at slot 0.
        Init();

        return _startPosition;
    }

    public static Vector3 RotateAroundPivot(Quaternion angle, Vector3 point, Vector3 pivotPoint)
    {
        // Moves the point by -pivot, rotates it, then moves it back by +pivot, which rotates the
        // point about the pivot.
        Vector3 newPoint = Matrix4x4.TRS(pivotPoint, angle, Vector3.one).MultiplyPoint(Matrix4x4.TRS(-pivotPoint, Quaternion.identity, Vector3.one).MultiplyPoint(point));
        
        return newPoint;
    }

    private void SetRotation()
    {
        // Movement of toAngle since the previous frame.
        Vector3 axis = toAngle.localPosition - toAngleLast;
        toAngleLast = toAngle.localPosition ;

        float angle = 0;
        switch (axisType)
        {
            // The X axis spins on vertical movement, and the Y axis on horizontal movement. The Z
            // axis returns without rotating, although toAngleLast has already been updated.
            case AxisType.X: angle = axis.y; break;
            case AxisType.Y: angle = axis.x; break;
            case AxisType.Z: 
                // not yet axis z
                return;
        }

        float radius = _startPosition.magnitude;

        // A zero radius means no layout has been made, and it would also make the division below
        // invalid.
        if (radius == 0) return;
        if ( angle == 0 || angle == 0.0f ) return;

        // Movement divided by radius gives radians of arc. For example, radius 100 and a move of
        // 50 give 0.5 rad, about 28.6 degrees.
        transform.Rotate(GetAxis(), (angle/radius)*Mathf.Rad2Deg);
    }

    public void Init()
    {
        index = 0;
        transform.rotation = Quaternion.identity;

        if (toAngle)
            toAngle.localPosition = toAngleLast = Vector3.zero;
    }

    /// <summary>
    /// Reads toAngle directly, so toAngle must be assigned before calling.
    /// </summary>
    public int SetSnap()
    {
        if (childCount == 0) return 0 ;

        int snapIdx = 0 ;
        float step = Circumference / childCount;

        Vector3 pos = toAngle.localPosition ;

        // Wraps each component into [0, Circumference). For example, with C=100, -30 becomes -30
        // after the modulo and then 70.
        pos.x = pos.x % Circumference;
        pos.y = pos.y % Circumference;
        pos.z = pos.z % Circumference;

        if ( pos.x < 0 ) pos.x += Circumference;
        if ( pos.y < 0 ) pos.y += Circumference;
        if ( pos.z < 0 ) pos.z += Circumference;

        toAngle.localPosition = pos ;

        switch (axisType)
        {
            // Adding half a step before truncating rounds to the nearest slot. For example, with
            // step 25 and y 37: (37+12.5)/25 = 1.98, which gives slot 1. For the Z axis snapIdx
            // stays 0.
            case AxisType.X: snapIdx = (int)((toAngle.localPosition.y + (step * 0.5f)) / step); break;
            case AxisType.Y: snapIdx = (int)((toAngle.localPosition.x + (step * 0.5f)) / step); break;
        }

        return SetSnap(snapIdx);
    }

    public int SetSnap(int nIndex)
    {
        if (childCount == 0) return nIndex ;

        Vector3 pos = toAngle.localPosition ;

        float step = Circumference / childCount;
        switch (axisType)
        {
            // Moves toAngle to the exact slot position. Here toAngle is not wrapped, so a large or
            // negative nIndex puts it outside one circumference.
            case AxisType.X: pos.y = nIndex * step; break;
            case AxisType.Y: pos.x = nIndex * step; break;
        }

        toAngle.localPosition = pos ;

        // Wraps the index into 0..childCount-1; for example, with 6 children, -1 becomes -1 % 6 =
        // -1 and then 5.
        nIndex = nIndex % childCount;
        index = ( nIndex < 0 ) ? childCount + nIndex : nIndex ;

        return index;
    }

    /// <summary>
    /// Unit vector for the configured axis, used as the rotation axis in SetRotation.
    /// </summary>
    private Vector3 GetAxis()
    {
        Vector3 axis = Vector3.zero ;
        switch (axisType)
        {
            case AxisType.X: axis.x = 1; break;
            case AxisType.Y: axis.y = 1; break;
            case AxisType.Z: axis.z = 1; break;
        }

        return axis ;
    }
}
