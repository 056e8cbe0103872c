/*
 * Keeps one shared camera reference and moves it with coroutines: a jitter shake around a rest
 * point, followed by a short settle phase, and a timed linear move to a target. The shake state
 * lives in the shaking counter and restPosition, which every running ShakeC reads. It also
 * converts between screen and world points, preferring a physics hit when one exists.
 */
using UnityEngine;
using System.Collections;
using jalriNor.Unity;

public class CameraManager : SingletonScript<CameraManager>
{
    public Camera _camera;

    private bool moving = false;

    /// <summary>
    /// Number of ShakeC coroutines still running; restPosition is only re-captured when this goes
    /// from zero to one.
    /// </summary>
    private int shaking = 0;

    private Vector3 restPosition;

    public void Shake(float strength, float time)
    {
        // Each call starts its own coroutine; overlapping shakes share the rest position that the
        // first of them captured, and each ends there.
        StartCoroutine(ShakeC(strength, time));
    }

    public IEnumerator ShakeC(float strength, float time)
    {
        float currentTime = 0;
        // Captured once, by the first of overlapping shakes, so jitter never accumulates; the
        // camera always ends exactly here after the settle phase.
        if (shaking++ == 0)
            restPosition = _camera.transform.position;
        Vector3 initPosition = restPosition;
        while (currentTime < time)
        {
            currentTime += Time.deltaTime;
            Vector3 randomPosition = Random.onUnitSphere * strength;
            // The offset is recomputed from initPosition every frame, so jitter never accumulates;
            // a t of 0.1 keeps 10% of the random offset, so a strength of 0.2 moves at most 0.02
            // units.
            _camera.transform.position = Vector3.Lerp(initPosition, initPosition + randomPosition, 0.1f);
            yield return null;
        }
        // The settle phase lasts a further 0.1 seconds and moves 30% of the remaining distance
        // toward rest each frame.
        while (currentTime < time + 0.1f)
        {
            currentTime += Time.deltaTime;
            _camera.transform.position = Vector3.Lerp(_camera.transform.position, initPosition, 0.3f);
            yield return null;
        }
        _camera.transform.position = initPosition;
        shaking--;
    }

    public void MoveTo(Vector3 position, float time)
    {
        StartCoroutine(MoveToC(position, time));
    }

    public IEnumerator MoveToC(Vector3 position, float time)
    {
        moving = true;
        Vector3 initPosition = _camera.transform.position;
        float currentTime = 0f;
        while (currentTime < time)
        {
            currentTime += Time.deltaTime;
            // On the last frame currentTime/time can exceed 1; Vector3.Lerp clamps t, and a time
            // of 0 skips the loop entirely.
            _camera.transform.position = Vector3.Lerp(initPosition, position, currentTime / time);
            yield return null;
        }
        _camera.transform.position = position;
        moving = false;
    }

    public Vector2 WorldToScreenPoint(Vector3 worldPosition)
    {
        // The implicit conversion to Vector2 drops the depth component z.
        return _camera.WorldToScreenPoint(worldPosition);
    }

    public Vector3 ScreenToHitWorldPoint(Vector2 screenPoint)
    {
        Ray ray = _camera.ScreenPointToRay(screenPoint);
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit))
        {
            return hit.point;
        }
        // With no collider hit, the Vector2 becomes a Vector3 with z 0, which is the distance in
        // front of the camera used by ScreenToWorldPoint.
        return _camera.ScreenToWorldPoint(screenPoint);
    }
}
