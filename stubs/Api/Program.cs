// Stand-in for the clinic's JSON API (see README): listens where --urls says.
CyraNia.Api.ClinicApi.Create(args).Run();
