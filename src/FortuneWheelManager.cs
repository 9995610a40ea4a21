using System;
using UnityEngine;

/// <summary>
/// The fortune wheel itself: TurnWheel spins the circle to a sector, picked by the sectors'
/// probabilities or forced by the caller, and OnSpinOver reports that sector, numbered from 1,
/// once the wheel has stopped.
/// </summary>
public class FortuneWheelManager : MonoBehaviour
{
    public Action<int> OnSpinOver;

    /// <summary>
    /// The rotating disc; sector 0 sits under the arrow when its z angle is 0, and the sectors
    /// follow clockwise, all of equal size.
    /// </summary>
    public Transform Circle;
    public FortuneWheelSector[] Sectors;
    public ArrowController Arrow;

    // Four seconds, as long as SpinningWheelController waits before its win animation.
    public float SpinDuration = 4f;
    public int FullTurns = 5;

    bool _isSpinning;
    float _elapsed;
    float _currentAngle;
    float _startAngle;
    float _finalAngle;
    int _sectorIndex;

    /// <summary>
    /// index -1 picks a sector at random, weighted by FortuneWheelSector.Probability; any other
    /// index (from 0) forces that sector. A call while the wheel is still spinning is ignored.
    /// </summary>
    public void TurnWheel(int index)
    {
        if (_isSpinning)
            return;

        _sectorIndex = index < 0 ? PickSector() : index;

        float sectorAngle = 360f / Sectors.Length;
        float targetAngle = _sectorIndex * sectorAngle;

        // Spins forward from where the wheel stopped last time, full turns first.
        _startAngle = _currentAngle % 360f;
        float delta = (targetAngle - _startAngle) % 360f;
        if (delta < 0)
            delta += 360f;
        _finalAngle = _startAngle + FullTurns * 360f + delta;

        _elapsed = 0;
        _isSpinning = true;
        Arrow.StartSpinning();
    }

    void Update()
    {
        if (!_isSpinning)
            return;

        _elapsed += Time.deltaTime;
        float t = Mathf.Clamp01(_elapsed / SpinDuration);
        // Eases out, so the wheel slows down towards the chosen sector.
        float eased = 1f - (1f - t) * (1f - t) * (1f - t);
        SetAngle(Mathf.Lerp(_startAngle, _finalAngle, eased));

        if (t >= 1f)
        {
            _isSpinning = false;
            SetAngle(_finalAngle % 360f);
            Arrow.FinishSpinning();

            if (OnSpinOver != null)
                OnSpinOver(_sectorIndex + 1);
        }
    }

    /// <summary>
    /// Draws a number below the sum of all probabilities and walks the sectors until their
    /// running sum passes it; a sector with probability 0 is never picked.
    /// </summary>
    int PickSector()
    {
        int total = 0;
        for (int i = 0; i < Sectors.Length; i++)
        {
            total += Sectors[i].Probability;
        }

        int value = UnityEngine.Random.Range(0, total);
        int sum = 0;
        for (int i = 0; i < Sectors.Length; i++)
        {
            sum += Sectors[i].Probability;
            if (value < sum)
                return i;
        }

        return Sectors.Length - 1;
    }

    void SetAngle(float angle)
    {
        _currentAngle = angle;
        Circle.localRotation = Quaternion.Euler(new Vector3(0f, 0f, angle));
    }
}
