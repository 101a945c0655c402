/*
 * Value types for simple 3D shapes. Sphere solves for the missing coordinate of a point on its
 * surface and returns both solutions as a Pair. Edge holds two points, Quadrangle a front and a
 * back Edge, and Tetrahedron a top and a bottom Quadrangle, eight corners in all. Their operators
 * work corner by corner down to Vector3, so adding a vector translates every corner and
 * multiplying by a float scales every corner about the origin.
 */
using UnityEngine;

namespace Utils.Geometry
{
    /// <summary>
    /// Center and radius have private setters, so only the constructor sets them.
    /// </summary>
    public struct Sphere
    {
        public Sphere(Vector3 _center, float _radius)
        {
            Radius = _radius;
            Center = _center;
        }

        public float Radius
        {
            get;
            private set;
        }

        public Vector3 Center
        {
            get;
            private set;
        }

        /// <summary>
        /// Treats the 2D point as x and y and solves for z.
        /// </summary>
        public Pair GetPoint(Vector2 _point)
        {
            return GetPoint(_x: _point.x, _y: _point.y);
        }

        /// <summary>
        /// At least two coordinates must be given. Example: centre at the origin, radius 5, x = 3,
        /// y = 0 gives z = 4, so Point1 is (3, 0, 4) and Point2 is (3, 0, -4). When all three are
        /// given nothing is solved, and both points equal the input.
        /// </summary>
        public Pair GetPoint(float? _x = null, float? _y = null, float? _z = null)
        {
            // Given coordinates become offsets from the centre; a missing one is 0, so the
            // squared-length check covers only the given ones.
            Vector3 value1 = new Vector3(_x.HasValue ? _x.Value - Center.x : 0f, _y.HasValue ? _y.Value - Center.y : 0f, _z.HasValue ? _z.Value - Center.z : 0f), value2 = value1;

            // Throws when two or more coordinates are missing.
            if ((!_x.HasValue && !_y.HasValue) || (!_x.HasValue && !_z.HasValue) || (!_y.HasValue && !_z.HasValue))
                throw new System.Exception("Needs more arguments for calculate point on sphere");
            if (value1.sqrMagnitude > Radius * Radius)
                throw new System.Exception("Coordinates out of sphere");
            if (!_x.HasValue)
            {
                // Point1 takes the non-negative root, and Point2 mirrors it through the centre
                // along that axis.
                value1.x = CalculateLastCoord(value1.y, value1.z);
                value2.x = -value1.x;
            }
            else if (!_y.HasValue)
            {
                value1.y = CalculateLastCoord(value1.x, value1.z);
                value2.y = -value1.y;
            }
            else if (!_z.HasValue)
            {
                value1.z = CalculateLastCoord(value1.x, value1.y);
                value2.z = -value1.z;
            }

            return new Pair(value1 + Center, value2 + Center);
        }

        /// <summary>
        /// Squares and sums the given offsets and returns sqrt(r² - sum); a sum above r² throws
        /// instead of producing NaN.
        /// </summary>
        private float CalculateLastCoord(params float[] _coords)
        {
            float value = 0f;

            for (int i = 0; i < _coords.Length; ++i)
                value += _coords[i] * _coords[i];
            if (value > Radius * Radius)
                throw new System.Exception("Coordinates out of sphere");
            return Mathf.Sqrt(Radius * Radius - value);
        }

        /// <summary>
        /// The radius is the distance from the centre to the point.
        /// </summary>
        public static Sphere Create(Vector3 _center, Vector3 _point)
        {
            return new Sphere(_center, (_point - _center).magnitude);
        }

        /// <summary>
        /// Centre and radius are interpolated separately; Unity's Lerp clamps t to 0..1.
        /// </summary>
        public static Sphere Lerp(Sphere _from, Sphere _to, float _t)
        {
            return new Sphere(Vector3.Lerp(_from.Center, _to.Center, _t), Mathf.Lerp(_from.Radius, _to.Radius, _t));
        }

        public struct Pair
        {
            public Pair(Vector3 _point1, Vector3 _point2)
            {
                Point1 = _point1;
                Point2 = _point2;
            }

            public Vector3 Point1
            {
                get;
                private set;
            }

            public Vector3 Point2
            {
                get;
                private set;
            }
        }
    }

    /// <summary>
    /// Two points named Right and Left; every operator acts on both ends alike.
    /// </summary>
    public struct Edge
    {
        public Edge(Vector3 _right, Vector3 _left)
        {
            Right = _right;
            Left = _left;
        }

        public Vector3 Right
        {
            get;
            private set;
        }

        public Vector3 Left
        {
            get;
            private set;
        }

        public Vector3 Center
        {
            get
            {
                return (Right + Left) / 2f;
            }
        }

        /// <summary>
        /// Add, Sub and Mull are private and are reached only through the public operators.
        /// </summary>
        private Edge Add(Edge _other)
        {
            return new Edge(Right + _other.Right, Left + _other.Left);
        }

        private Edge Add(Vector3 _value)
        {
            return new Edge(Right + _value, Left + _value);
        }

        private Edge Sub(Edge _other)
        {
            return new Edge(Right - _other.Right, Left - _other.Left);
        }

        private Edge Sub(Vector3 _value)
        {
            return new Edge(Right - _value, Left - _value);
        }

        private Edge Mull(float _value)
        {
            return new Edge(Right * _value, Left * _value);
        }

        public static Edge operator +(Edge _first, Edge _second)
        {
            return _first.Add(_second);
        }

        public static Edge operator +(Edge _edge, Vector3 _value)
        {
            return _edge.Add(_value);
        }

        /// <summary>
        /// Addition with a vector works in either order; subtraction only takes the edge first.
        /// </summary>
        public static Edge operator +(Vector3 _value, Edge _edge)
        {
            return _edge.Add(_value);
        }

        public static Edge operator -(Edge _first, Edge _second)
        {
            return _first.Sub(_second);
        }

        public static Edge operator -(Edge _edge, Vector3 _value)
        {
            return _edge.Sub(_value);
        }

        public static Edge operator *(Edge _edge, float _value)
        {
            return _edge.Mull(_value);
        }

        public static Edge operator *(float _value, Edge _edge)
        {
            return _edge.Mull(_value);
        }
    }

    /// <summary>
    /// Front and Back edges; the Right and Left sides are built from their matching ends.
    /// </summary>
    public struct Quadrangle
    {
        public Quadrangle(Edge _front, Edge _back)
        {
            Front = _front;
            Back = _back;
        }

        public Edge Front
        {
            get;
            private set;
        }

        public Edge Back
        {
            get;
            private set;
        }

        public Edge Right
        {
            get
            {
                return new Edge(Front.Right, Back.Right);
            }
        }

        public Edge Left
        {
            get
            {
                return new Edge(Front.Left, Back.Left);
            }
        }

        public Vector3 Center
        {
            get
            {
                return (Front.Right + Front.Left + Back.Right + Back.Left) / 4f;
            }
        }

        /// <summary>
        /// Corners go around the outline; the back edge is assembled as (backRight, backLeft), so
        /// Back.Right is _backRight.
        /// </summary>
        public static Quadrangle Create(Vector3 _frontRight, Vector3 _frontLeft, Vector3 _backLeft, Vector3 _backRight)
        {
            return new Quadrangle(new Edge(_frontRight, _frontLeft), new Edge(_backRight, _backLeft));
        }

        private Quadrangle Add(Quadrangle _quadrangle)
        {
            return new Quadrangle(Front + _quadrangle.Front, Back + _quadrangle.Back);
        }

        private Quadrangle Add(Vector3 _value)
        {
            return new Quadrangle(Front + _value, Back + _value);
        }

        private Quadrangle Sub(Quadrangle _quadrangle)
        {
            return new Quadrangle(Front - _quadrangle.Front, Back - _quadrangle.Back);
        }

        private Quadrangle Sub(Vector3 _value)
        {
            return new Quadrangle(Front - _value, Back - _value);
        }

        private Quadrangle Mull(float _value)
        {
            return new Quadrangle(Front * _value, Back * _value);
        }

        public static Quadrangle operator +(Quadrangle _first, Quadrangle _second)
        {
            return _first.Add(_second);
        }

        public static Quadrangle operator +(Quadrangle _quadrangle, Vector3 _value)
        {
            return _quadrangle.Add(_value);
        }

        public static Quadrangle operator +(Vector3 _value, Quadrangle _quadrangle)
        {
            return _quadrangle.Add(_value);
        }

        public static Quadrangle operator -(Quadrangle _first, Quadrangle _second)
        {
            return _first.Sub(_second);
        }

        public static Quadrangle operator -(Quadrangle _quadrangle, Vector3 _value)
        {
            return _quadrangle.Sub(_value);
        }

        public static Quadrangle operator *(Quadrangle _quadrangle, float _value)
        {
            return _quadrangle.Mull(_value);
        }

        public static Quadrangle operator *(float _value, Quadrangle _quadrangle)
        {
            return _quadrangle.Mull(_value);
        }
    }

    /// <summary>
    /// Top and Bottom quadrangles give eight corners; each side face pairs the matching edges of
    /// both.
    /// </summary>
    public struct Tetrahedron
    {
        public Tetrahedron(Quadrangle _top, Quadrangle _bottom)
        {
            Top = _top;
            Bottom = _bottom;
        }

        public Quadrangle Top
        {
            get;
            private set;
        }

        public Quadrangle Bottom
        {
            get;
            private set;
        }

        /// <summary>
        /// The right face uses Top.Right as its Front edge and Bottom.Right as its Back edge.
        /// </summary>
        public Quadrangle Right
        {
            get
            {
                return new Quadrangle(Top.Right, Bottom.Right);
            }
        }

        public Quadrangle Left
        {
            get
            {
                return new Quadrangle(Top.Left, Bottom.Left);
            }
        }

        public Quadrangle Front
        {
            get
            {
                return new Quadrangle(Top.Front, Bottom.Front);
            }
        }

        public Quadrangle Back
        {
            get
            {
                return new Quadrangle(Top.Back, Bottom.Back);
            }
        }

        /// <summary>
        /// Each back pair is listed right before left here but is passed on in Quadrangle.Create's
        /// outline order, so every corner lands in its named slot.
        /// </summary>
        public static Tetrahedron Create(Vector3 _topFrontRight, Vector3 _topFrontLeft, Vector3 _topBackRight, Vector3 _topBackLeft, Vector3 _bottomFrontRight, Vector3 _bottomFrontLeft, Vector3 _bottomBackRight, Vector3 _bottomBackLeft)
        {
            return new Tetrahedron(Quadrangle.Create(_topFrontRight, _topFrontLeft, _topBackLeft, _topBackRight), Quadrangle.Create(_bottomFrontRight, _bottomFrontLeft, _bottomBackLeft, _bottomBackRight));
        }

        /// <summary>
        /// Scales every corner about the origin, not about the shape's centre.
        /// </summary>
        private Tetrahedron Mull(float _factor)
        {
            return new Tetrahedron(Top * _factor, Bottom * _factor);
        }

        /// <summary>
        /// Adding two shapes sums matching corners, so each top front right point is the sum of
        /// both top front right points.
        /// </summary>
        private Tetrahedron Add(Tetrahedron _other)
        {
            return new Tetrahedron(Top + _other.Top, Bottom + _other.Bottom);
        }

        private Tetrahedron Add(Vector3 _vector)
        {
            return new Tetrahedron(Top + _vector, Bottom + _vector);
        }

        private Tetrahedron Sub(Tetrahedron _other)
        {
            return new Tetrahedron(Top - _other.Top, Bottom - _other.Bottom);
        }

        private Tetrahedron Sub(Vector3 _vector)
        {
            return new Tetrahedron(Top - _vector, Bottom - _vector);
        }

        public static Tetrahedron operator +(Tetrahedron _first, Tetrahedron _second)
        {
            return _first.Add(_second);
        }

        /// <summary>
        /// Translation moves all eight corners by the same vector.
        /// </summary>
        public static Tetrahedron operator +(Tetrahedron _first, Vector3 _second)
        {
            return _first.Add(_second);
        }

        public static Tetrahedron operator +(Vector3 _first, Tetrahedron _second)
        {
            return _second.Add(_first);
        }

        public static Tetrahedron operator -(Tetrahedron _first, Tetrahedron _second)
        {
            return _first.Sub(_second);
        }

        public static Tetrahedron operator -(Tetrahedron _first, Vector3 _second)
        {
            return _first.Sub(_second);
        }

        public static Tetrahedron operator *(Tetrahedron _multiplier, float _factor)
        {
            return _multiplier.Mull(_factor);
        }

        /// <summary>
        /// Scaling accepts the factor on either side.
        /// </summary>
        public static Tetrahedron operator *(float _factor, Tetrahedron _multiplier)
        {
            return _multiplier.Mull(_factor);
        }
    }
}
