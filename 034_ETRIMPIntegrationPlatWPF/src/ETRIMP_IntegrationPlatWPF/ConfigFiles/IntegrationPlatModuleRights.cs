using ETRIMP_Common;
using ElraDor.Model;
using EvmeBex;
using Entities;

namespace ETRIMP_IntegrationPlatWPF.ConfigFiles
{
}
