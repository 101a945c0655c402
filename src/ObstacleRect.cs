/*
 * Map rect tagged with an obstacle type and an owning item id; its copy constructor copies only
 * the geometry.
 */
using System;

public class ObstacleRect : MapRect
{
    public ObstacleRect(){}
    
    public ObstacleRect(MapRect rect) : base(rect){}

    public int Type { set; get; }
    public int ItemId { set; get; }
}
