#!/usr/bin/env bash
# .ci/diag.sh [worktree] : every compile error of 001+002+003 as ONE compilation (all files, lists ignored; method
# bodies included). Writes <worktree>/../diag-$(basename worktree).txt (paths relative to the worktree) and prints counts.
set -u
root=$(cd "$(dirname "$0")/.." && pwd)
dotnet build "$root/.ci/diag/diag.csproj" -nologo -v:q -clp:NoSummary >/dev/null || exit 1
wt=$(cd "${1:-$root}" && pwd); name=$(basename "$wt"); out=/tmp/diag-$name; mkdir -p $out
cd "$wt"
for p in 001_ServerManager/ServerManager.Lib.csproj 002_ServerManagerService/ServerManagerService.csproj 003_ServerManager/ServerManager.csproj; do
  d=$(dirname $p); cp $d/not-yet-built.txt $out/$d.list 2>/dev/null || : > $out/$d.list
  : > $d/not-yet-built.txt
  dotnet build $p --no-dependencies --no-incremental -v:d -nologo > $out/$d.log 2>&1
  cp $out/$d.list $d/not-yet-built.txt
  grep -m1 -E "^ +/.*/csc /noconfig" $out/$d.log | sed -E 's#^ *[^ ]*/csc ##' > $out/$d.rsp
done
git checkout -q -- '*/not-yet-built.txt' 2>/dev/null; for p in 001_ServerManager 002_ServerManagerService 003_ServerManager; do cp $out/$p.list $p/not-yet-built.txt; [ -s $p/not-yet-built.txt ] || { git ls-files --error-unmatch $p/not-yet-built.txt >/dev/null 2>&1 || rm -f $p/not-yet-built.txt; }; done
dotnet "$root/.ci/diag/bin/Debug/net10.0/diag.dll" $out/001_ServerManager.rsp@$wt/001_ServerManager $out/002_ServerManagerService.rsp@$wt/002_ServerManagerService $out/003_ServerManager.rsp@$wt/003_ServerManager \
  | sed "s#^$wt/##" | grep -v "^00[23]_[A-Za-z]*/obj/" | sort -u > "$wt/../diag-$name.txt"
echo "errors: $(wc -l < "$wt/../diag-$name.txt")  (file: $wt/../diag-$name.txt)"
