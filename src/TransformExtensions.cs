using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// The lower an object stands, the nearer it is drawn: z follows y.
    /// </summary>
    public static void OrderByY(this Transform transform)
    {
        var position = transform.position;
        position.z = position.y;
        transform.position = position;
    }
}
