using System.Net.NetworkInformation;
using System.ServiceModel;

using Entities;
using Entities.PlatFormEntities;
using EvmeBex;
using ETRIMP_Common;
using ElraDor.Model;
using ETRIMP_IntegrationPlatWPF;
using ETRIMP_BusinessLogic;
using ElraDor.Helper;

namespace DradaZo
{
}
