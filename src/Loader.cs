/*
 * Loads level, depth and settings assets from Resources and the saved energy record from
 * PlayerPrefs; depth assets are cached per Loader instance on first use.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class Loader
{
    List<Depth> _depths = new List<Depth>();

    public void LoadDepths()
    {
        _depths = Resources.LoadAll<Depth>("Depth/").ToList();
    }

    public Level GetLevel(int id)
    {
        return Resources.Load<Level>($"Levels/{id}");
    }

    public Depth GetDepth(int depth)
    {
        if (_depths.Count == 0)
        {
            LoadDepths();
        }

        foreach (Depth d in _depths)
        {
            if (depth >= d.StartDepth && depth <= d.EndDepth)
            {
                return d;
            }
        }

        // When no band matches, the first loaded asset is used; an empty Depth folder makes this
        // index throw.
        return _depths[0];
    }

    public Settings GetSettings()
    {
        return Resources.Load<Settings>("Settings");
    }

    public EnergySettings GetEnergySettings()
    {
        return JsonConvert.DeserializeObject<EnergySettings>(PlayerPrefs.GetString("Energy"));
    }
}
