using System.Web.Script.Serialization;
using System.Windows;

using Entities;
using Entities.PlatFormEntities;
using static Entities.PlatFormEntities.SystemInfoEntities;
using ETRIMP_Common;
using ElraDor.Model;
using EvmeBex;
using ComboxNameSpace;
using ETRIMP_InterfaceClassLibrary;
using ETRIMP_InterfaceClassLibraryLogic;
using DradaZo;
using CaldaNia;
using WelveLio;

namespace ETRIMP_BusinessLogic
{
}
