using Entities;
using Entities.PlatFormEntities;
using ETRIMP_Common;
using EvmeBex;
using ETRIMP_InterfaceClassLibraryLogic;
using ETRIMP_InterfaceClassLibrary;
using CaldaNia;
using DradaZo.Dtos;
using ETRIMP_Common.Enums;

namespace DradaZo
{
}
