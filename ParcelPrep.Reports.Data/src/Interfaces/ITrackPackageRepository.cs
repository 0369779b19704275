/*
 * Adds TrackPackage reads: the rows for one package id, and rows for the AlteTro file export by
 * site name after a UTC lookback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using ParcelPrep.Reports.Data.Models;

namespace ParcelPrep.Reports.Data.Interfaces
{
    public interface ITrackPackageRepository : IBaseRepository<TrackPackage>
    {
        Task<List<TrackPackage>> GetTrackPackagesByPackageId(int packageId);
        Task<List<TrackPackage>> GetTrackPackagesForAlteTroFileExport(string siteName, DateTime lookbackUtc);
    }
}
