using System.Collections.Generic;
using UnityEngine;

namespace Velnotia
{
    /// <summary>
    /// Spawns the raised cubs at home (one object per CubSystem cub, sized by its growth, named,
    /// carrying its id), spawns new ones as they are added, selects the current cub and lets it go
    /// on release. In the hunting scene it spawns them as the player's pets, when the player chose
    /// to hunt with the family.
    /// </summary>
    public class CubesCreator : MonoBehaviour
    {
        public static CubesCreator Instance;

        public GameObject CubPrefab;
        public Transform[] SpawnPoints;

        /// <summary>
        /// Set in the hunting scene: CubPrefab is a pet (PetAi) that follows the player.
        /// </summary>
        public bool IsHuntingScene;

        private readonly Dictionary<int, GameObject> _cubs = new Dictionary<int, GameObject>();

        private void Awake()
        {
            Instance = this;
        }

        private void OnEnable()
        {
            CubSystem.OnCubAdded += OnCubAdded;
            CubSystem.OnCubStatUpdate += OnCubStatUpdate;
        }

        private void OnDisable()
        {
            CubSystem.OnCubAdded -= OnCubAdded;
            CubSystem.OnCubStatUpdate -= OnCubStatUpdate;
        }

        /// <summary>
        /// Brings the stats up to date, spawns every listed cub and keeps the stored selection when
        /// that cub is still here, otherwise selects the first one.
        /// </summary>
        private void Start()
        {
            if (IsHuntingScene && !RpgData.IsHuntingWithFamily)
            {
                return;
            }

            CubSystem.RecalculateStats();

            int[] ids = CubSystem.GetCubIds();
            foreach (int id in ids)
            {
                Spawn(CubSystem.GetCubeById(id));
            }

            if (IsHuntingScene)
            {
                // The player gathered its pets at its own Start, before these were here.
                RpgPlayerController.Instance.FindPets();
                return;
            }

            if (_cubs.ContainsKey(CubSystem.CurrentCubId))
            {
                SelectCub(CubSystem.CurrentCubId);
            }
            else if (ids.Length > 0)
            {
                SelectCub(ids[0]);
            }
        }

        /// <summary>
        /// Null when no cub with this id is spawned.
        /// </summary>
        public GameObject GetCub(int cubId)
        {
            GameObject cub;
            _cubs.TryGetValue(cubId, out cub);
            return cub;
        }

        public void SelectCub(int cubId)
        {
            CubSystem.CurrentCubId = cubId;
            if (CubesManager.Instance != null)
            {
                CubesManager.Instance.CurrentCubId = cubId;
            }
        }

        /// <summary>
        /// The current cub is released in CubSystem and leaves the home; the next remaining cub
        /// becomes the current one.
        /// </summary>
        public void ReleaseCurrentCub()
        {
            int cubId = CubSystem.CurrentCubId;
            CubSystem.ReleaseCurrentCub();
            AnalyticsController.ReleaseCub();

            GameObject cub = GetCub(cubId);
            _cubs.Remove(cubId);
            if (cub != null)
            {
                Destroy(cub);
            }

            int[] ids = CubSystem.GetCubIds();
            if (ids.Length > 0)
            {
                SelectCub(ids[0]);
            }
        }

        private void OnCubAdded(CubData data)
        {
            Spawn(data);
            SelectCub(data.id);
        }

        private void OnCubStatUpdate(CubData data, TimerType type)
        {
            GameObject cub = GetCub(data.id);
            if (type == TimerType.TIMER_GENERAL && cub != null)
            {
                SetScale(cub, data);
            }
        }

        private void Spawn(CubData data)
        {
            Transform point = SpawnPoints[_cubs.Count % SpawnPoints.Length];
            var cub = Instantiate(CubPrefab, point.position, point.rotation);
            cub.name = "Cub_" + data.id;
            cub.GetComponent<CubIdHolder>().Id = data.id.ToString();
            SetScale(cub, data);

            TextMesh label = cub.GetComponentInChildren<TextMesh>();
            if (label != null)
            {
                label.text = data.cubName;
            }

            _cubs.Add(data.id, cub);
        }

        private void SetScale(GameObject cub, CubData data)
        {
            cub.transform.localScale = Vector3.one * CubUtils.GetCubScaleByProgress(data.progress);
        }
    }
}
