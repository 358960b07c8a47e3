using Entities;
using Entities.PlatFormEntities;
using ETRIMP_ActiveXControlLibrary;
using ETRIMP_Common;
using EvmeBex;
using OnlineDeclare;
using System.Data.SqlClient;
using CaldaNia.Exporters;

namespace CaldaNia
{
}
