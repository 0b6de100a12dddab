using System;
using UnityEngine;

/// <summary>
/// Position update for the rival: 12 bytes holding time, x and y as floats.
/// </summary>
[Serializable]
public class PositionData
{
    /// <summary>
    /// The time since level started in seconds. Used to Interpolate rival position during local process play.
    /// </summary>
    public float timeSinceStart;
    /// <summary>
    /// The current rival position.
    /// </summary>
    public Vector2 currentPosition = Vector2.zero;

    /// <summary>
    /// Memory for messages (bytes array form data) before sending in Network. 
    /// Each time data is serialized we copy values into the messageArray, so the same buffer is reused.
    /// </summary>
    private static byte[] messageArray = new byte[12];

    /// <summary>
    /// Initializes a new instance of the <see cref="T:PositionData"/> class.
    /// </summary>
    /// <param name="timeSinceStart">Time since start.</param>
    /// <param name="currentPosition">Current position.</param>
    public PositionData(float timeSinceStart, Vector2 currentPosition)
    {
        this.timeSinceStart = timeSinceStart;
        this.currentPosition = currentPosition;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="T:PositionData"/> class.
    /// </summary>
    public PositionData()
    {
    }

    /// <summary>
    /// Convert PositionData to human readable string
    /// </summary>
    /// <returns>PositionData</returns>
    public override string ToString()
    {
        return this.timeSinceStart + ";" + this.currentPosition.x + ";" + this.currentPosition.y;
    }

    /// <summary>
    /// Converts current PositionData to bytes.
    /// </summary>
    /// <returns>PositionData in bytes.</returns>
    public byte[] ToBytes()
    {
        return ToBytes(this.timeSinceStart, this.currentPosition);
    }

    /// <summary>
    /// Converts any PositionData to bytes.
    /// </summary>
    /// <returns>PositionData in bytes.</returns>
    /// <param name="timeSinceStart">Time since start.</param>
    /// <param name="currentPosition">Current position.</param>
    public static byte[] ToBytes(float timeSinceStart, Vector2 currentPosition)
    {
        // Floats are written in machine byte order; both peers must read them in the same order.
        Buffer.BlockCopy(new float[] { timeSinceStart, currentPosition.x, currentPosition.y }, 0, messageArray, 0, 3*sizeof(float));
        return messageArray;
    }
    
}
