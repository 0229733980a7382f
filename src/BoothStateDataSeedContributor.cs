/*
 * Seeds seven fixed booth states with known ids, inserting each one that is missing and
 * overwriting each one that already exists. The states set no ExhibitionId, so they keep the empty
 * default and BoothStateStore.GetListAsync returns them in every exhibition's list. Because
 * existing rows are overwritten, later edits to these seven records are replaced with the values
 * below each time seeding runs.
 */
using Adp.DependencyInjection;
using Adp.Domain.Repositories;
using Adp.Data;
using Microsoft.Extensions.DependencyInjection;
using System.Linq.Expressions;
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using System.Threading.Tasks;

namespace Rallavel.Bmm
{
    [DependencyInjection]
    public class BoothStateDataSeedContributor :  IDataSeedContributor
    {
        /// <summary>
        /// Ids run from 1 to 7 in their last group with matching ShowIndex values, and only the
        /// first entry has IsDefault set.
        /// </summary>
        private readonly List<BoothState> boothStates = new() 
        {
            new BoothState() 
            { Id = Guid.Parse("00000000-0000-0000-0000-000000000001") , StateCaption = "空闲展位" ,IsDefault = true , ShowIndex = 1 , ShowType = BoothShowTypes.MismatchError , Color = -4601386},
            new BoothState() 
            { Id = Guid.Parse("00000000-0000-0000-0000-000000000002") , StateCaption = "预选展位" ,IsDefault = false, ShowIndex = 2 , ShowType = BoothShowTypes.MismatchError , Color = -6694821},
            new BoothState() 
            { Id = Guid.Parse("00000000-0000-0000-0000-000000000003") , StateCaption = "提交落位" ,IsDefault = false, ShowIndex = 3 , ShowType = BoothShowTypes.MismatchError , Color = -9251113},
            new BoothState() 
            { Id = Guid.Parse("00000000-0000-0000-0000-000000000004") , StateCaption = "已落展位" ,IsDefault = false, ShowIndex = 4 , ShowType = BoothShowTypes.MismatchError , Color = -9251113},
            new BoothState() 
            { Id = Guid.Parse("00000000-0000-0000-0000-000000000005") , StateCaption = "待付定金" ,IsDefault = false, ShowIndex = 5 , ShowType = BoothShowTypes.MismatchWarn , Color = -23506},
            new BoothState() 
            { Id = Guid.Parse("00000000-0000-0000-0000-000000000006") , StateCaption = "已付定金" ,IsDefault = false, ShowIndex = 6 , ShowType = BoothShowTypes.MismatchWarn , Color = -112806},
            new BoothState() 
            { Id = Guid.Parse("00000000-0000-0000-0000-000000000007") , StateCaption = "已付尾款" ,IsDefault = false, ShowIndex = 7 , ShowType = BoothShowTypes.MismatchWarn , Color = -13326410},
        };

        protected IRepository<BoothState> BoothStateRepository { get; }

        public BoothStateDataSeedContributor(
           
            IRepository<BoothState> boothStateRepository)
        {
           
            BoothStateRepository = boothStateRepository;
        }

        public async Task SeedAsync(DataSeedContext context)
        {
            foreach (var state in boothStates)
            {
                // Each seed is looked up by id, so running the seeder twice still leaves seven
                // rows rather than adding duplicates.
                if (await BoothStateRepository.AnyAsync(f => f.Id == state.Id))
                {
                    // The seed instance is handed to the update as is, so caption, color, flags
                    // and order take the seed values.
                    await BoothStateRepository.UpdateAsync(state, true);
                }
                else
                {
                    await BoothStateRepository.AddAsync(state, true);
                }
            }
        }

    }
}
