/*
 * Moves one water tile. In wave mode it scales its height with time and scrolls along x, wrapping
 * back every size units. The jump field steps from 0 (watching) to 1 (flattening to 0.3), then to
 * 2 (growing back to 1), and back to 0. During the jump the tile moves to the grid cell the ship
 * entered.
 */
using UnityEngine;

public class SeaMove : MonoBehaviour
{
    public Ship ship;
    public float size = 50;
    public int myX;
    public int myZ;
    public int X;
    public int Z;
    public float offsetX = 0;
    public float speed = 1;
    public float yMul = 1;
    public int jump = 0;

    public virtual void Update()
    {
        if (Quality.WaterWaves())
        {
            // With yMul 1 the height scale swings between 3/7 and 5/7.
            transform.localScale = new Vector3(transform.localScale.x, yMul * (4 + Mathf.Sin(Time.time)) / 7, transform.localScale.z);
            if (!(transform.localScale.y >= 0.1f))
                Debug.Log(transform.localScale.y);
            transform.position = new Vector3(transform.position.x + Time.deltaTime * speed, transform.position.y, transform.position.z);
            offsetX += Time.deltaTime * speed;
            if (offsetX > size)
            {
                transform.position = new Vector3(transform.position.x - size, transform.position.y, transform.position.z);
                offsetX -= size;
            }
        }

        Ship ship = ShipControl.GetShip();
        if (jump == 1)
        {
            yMul -= Time.deltaTime;
            if (yMul < 0.3f)
            {
                yMul = 0.3f;
                myX = X;
                myZ = Z;
                // The current scroll offset is added, so the moved tile keeps scrolling in step.
                transform.position = new Vector3(myX, 0, myZ) * size + new Vector3(offsetX, 0, 0);
                jump = 2;
            }
        }
        else if (jump == 2)
        {
            yMul += Time.deltaTime;
            if (yMul > 1)
            {
                yMul = 1;
                jump = 0;
            }
        }
        else if (ship && jump == 0)
        {
            // The half-size shift before truncation rounds to the nearest cell; with size 50, x 30
            // gives cell 1 and x -30 gives cell -1.
            if (ship.transform.position.x >= 0)
                X = (int)((ship.transform.position.x + size / 2) / size);
            else
                X = (int)((ship.transform.position.x - size / 2) / size);

            if (ship.transform.position.z >= 0)
                Z = (int)((ship.transform.position.z + size / 2) / size);
            else
                Z = (int)((ship.transform.position.z - size / 2) / size);

            if (X != myX || Z != myZ)
                jump = 1;
        }
    }
}
